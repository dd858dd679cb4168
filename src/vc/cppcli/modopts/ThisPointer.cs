/*
 * Declares an empty internal class with a parameterless constructor and nothing else.
 */
namespace vc.cppcli.modopts {
  internal class ThisPointer {
    public ThisPointer() {}
  }
}
