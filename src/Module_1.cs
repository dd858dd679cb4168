using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;

/// <summary>
/// Declared empty and used only through pointers, so its fields are never read here.
/// </summary>
struct tag_dotNetType
{
};

/// <summary>
/// Field order left, top, right, bottom matches the Win32 RECT layout that the host passes by
/// value.
/// </summary>
struct tagRECT
{
    public int left;
    public int top;
    public int right;
    public int bottom;
};

struct HWND__
{
};

internal class Module1
{
    [SuppressUnmanagedCodeSecurity]
    [DllImport("user32.dll", SetLastError = true)]
    internal unsafe static extern HWND__* SetParent(HWND__* childWindow, HWND__* newParent);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("kernel32.dll", SetLastError = true)]
    internal unsafe static extern int WideCharToMultiByte(uint codePage, uint flags, char* wideCharStr, int wideCharCount, sbyte* multiByteStr, int multiByteCount, sbyte* defaultChar, int* usedDefaultChar);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("kernel32.dll", SetLastError = true)]
    internal static extern void Sleep(uint milliseconds);

    /// <summary>
    /// Any exception is swallowed, so a failure leaves the host with no signal.
    /// </summary>
    internal static void DotNetDeleteObject(ulong objId)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);
            // The entry is removed before the null check. List.Remove(null) just returns false, so
            // an unknown id falls through harmlessly.
            ObjList.list.Remove(info);

            if (info != null)
            {
                // Disposal comes after removal, so the disposed object can no longer be found by
                // id.
                info.Dispose();
            }
        }
        catch (Exception)
        {
        }

        return;
    }

    /// <summary>
    /// Zero is also returned for an unknown id or a thrown exception, which the caller cannot tell
    /// apart from a real zero.
    /// </summary>
    internal static int DotNetGetCaseSensitive(ulong objId)
    {
        try
        {
            DotNetInfo info = ObjList.GetObj(objId);

            if (info == null)
            {
                return 0;
            }

            return info.GetCaseSensitivity();
        }
        catch (Exception)
        {
            return 0;
        }
    }

    /// <summary>
    /// Returns 1 when the text was written and 0 for an unknown id or any exception. No exception
    /// crosses into the native caller. The other getters below follow the same pattern.
    /// </summary>
    internal unsafe static int DotNetGetDllName(ulong objId, sbyte* outputBuf, ulong* outputBufSize)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);

            if (info == null)
            {
                return 0;
            }

            info.GetAssemblyName(outputBuf, outputBufSize);
        }
        catch (Exception)
        {
            return 0;
        }

        return 1;
    }

    internal unsafe static int DotNetGetEventNames(ulong objId, sbyte* outputBuf, ulong* outputBufSize)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);

            if (info == null)
            {
                return 0;
            }

            info.GetEventNames(outputBuf, outputBufSize);
        }
        catch (Exception)
        {
            return 0;
        }

        return 1;
    }

    internal unsafe static int DotNetGetExceptionMsg(ulong objId, sbyte* outputBuf, ulong* outputBufSize)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);

            if (info == null)
            {
                return 0;
            }

            info.GetExceptionMsg(outputBuf, outputBufSize);
        }
        catch (Exception)
        {
            return 0;
        }

        return 1;
    }

    internal unsafe static int DotNetGetFormObj(ulong objId, sbyte* outputBuf, ulong* outputBufSize)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);

            if (info == null)
            {
                return 0;
            }

            info.GetFormObj(outputBuf, outputBufSize);
        }
        catch (Exception)
        {
            return 0;
        }

        return 1;
    }

    internal unsafe static int DotNetGetMethodResult(ulong objId, uint resultId, tag_dotNetType* returnType, sbyte* outputBuf, ulong* outputBufSize)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);

            if (info == null)
            {
                return 0;
            }

            info.GetMethodResult(resultId, returnType, outputBuf, outputBufSize);
        }
        catch (Exception)
        {
            return 0;
        }

        return 1;
    }

    internal unsafe static int DotNetGetObjName(ulong objId, sbyte* outputBuf, ulong* outputBufSize)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);

            if (info == null)
            {
                return 0;
            }

            info.GetObjName(outputBuf, outputBufSize);
        }
        catch (Exception)
        {
            return 0;
        }

        return 1;
    }

    /// <summary>
    /// Returns null both for an unknown id and on failure.
    /// </summary>
    internal unsafe static HWND__* DotNetGetWindow(ulong objId)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);

            if (info == null)
            {
                return null;
            }

            return info.GetWindow();
        }
        catch (Exception)
        {
            return null;
        }
    }

    internal static int DotNetHasWindow(ulong objId)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);

            if (info == null)
            {
                return 0;
            }

            return info.HasWindow();
        }
        catch (Exception)
        {
            return 0;
        }
    }

    internal static void DotNetSetCaseSensitive(ulong objId, int caseSensitive)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);

            if (info == null)
            {
                return;
            }

            info.SetCaseSensitivity(caseSensitive);
        }
        catch (Exception)
        {
        }

        return;
    }

    internal static void DotNetSetCoordinates(ulong objId, tagRECT windowRect)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);

            if (info == null)
            {
                return;
            }

            info.SetCoordinates(windowRect, 0);
        }
        catch (Exception)
        {
        }

        return;
    }
}

/// <summary>
/// Holds call results under numeric ids so the host can fetch them later by id.
/// </summary>
internal class MethodResults
{
    private readonly List<MethodResult> results_;
    private uint nextId_;

    public uint AddResult(object result)
    {
        uint newId;
        MethodResult entry;
        entry = default(MethodResult);
        // Ids start at 1 because nextId_ begins at 0: the first call returns 1 and the second
        // returns 2.
        newId = nextId_ + 1u;
        nextId_ = newId;
        entry.id = newId;
        entry.result = result;
        results_.Add(entry);
        return nextId_;
    }

    public object GetResult(uint id)
    {
        foreach (MethodResult entry in results_)
        {
            if (entry.id != id)
            {
                continue;
            }

            return entry.result;
        }

        // An unknown id yields null, which matches a stored null result.
        return null;
    }

    public void RemoveResult(uint id)
    {
        foreach (MethodResult entry in results_)
        {
            if (entry.id != id)
            {
                continue;
            }

            results_.Remove(entry);
            // The break is required, because continuing a foreach after List.Remove throws
            // InvalidOperationException.
            break;
        }

        return;
    }

    public MethodResults()
    {
        results_ = new List<MethodResult>();
        nextId_ = 0u;
    }
}
