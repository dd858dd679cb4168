/*
 * Pairs a numeric id with an untyped result, kept in declared field order.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct MethodResult
{
    public uint id;
    public object result;
}
