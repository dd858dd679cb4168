using System.Collections.Generic;

/// <summary>
/// Every object handed to the host, created by it or returned to it, found again by its id.
/// </summary>
internal class ObjList
{
    public static List<DotNetInfo> list = new List<DotNetInfo>();

    /// <summary>
    /// Returns null for an id that no live object has.
    /// </summary>
    public static DotNetInfo GetObj(ulong id)
    {
        foreach (DotNetInfo info in list)
        {
            if (info.Id() == id)
            {
                return info;
            }
        }

        return null;
    }
}
