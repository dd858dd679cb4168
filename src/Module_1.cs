/*
 * Exposes static entry points through which a native host creates managed objects, reads and sets
 * their properties, invokes their methods and subscribes to their events, naming each object by a
 * numeric id. Most entry points look the object up with ObjList.GetObj and pass the call on to its
 * DotNetInfo. A missing object or any exception becomes a 0 or null return, or a silent return for
 * void methods, so no exception reaches the host. Text comes back through a buffer and a size
 * pointer supplied by the caller. MethodResults keeps values under ids that count up from 1.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;

/// <summary>
/// The kind of a value that crosses to or from the host: a number, a string, or an object that is
/// handed on by its id.
/// </summary>
enum tag_dotNetType
{
    pvxDotNetNum,
    pvxDotNetString,
    pvxDotNetObject
};

/// <summary>
/// The argument list that the host hands to a constructor or method. Argument i has the kind
/// argTypes[i] and the argSizes[i] bytes at argValues[i], as SetProperty takes one value.
/// </summary>
unsafe struct tag_dotNetArgs
{
    /// <summary>
    /// Length of each of the three parallel arrays below; argument i uses index i in all of them.
    /// </summary>
    public int numArgs;
    public tag_dotNetType* argTypes;
    public sbyte** argValues;
    public uint* argSizes;
};

/// <summary>
/// Fields are declared in the order left, top, right, bottom, and a struct's layout follows that
/// order, so the layout matches the native rectangle it stands for.
/// </summary>
struct tagRECT
{
    public int left;
    public int top;
    public int right;
    public int bottom;
};

/// <summary>
/// Has no fields; it is used only through pointers, so that window handles are typed pointers and
/// not bare integers.
/// </summary>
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
    /// Creates the object with DotNetInfo's main constructor and returns its id. A failure returns
    /// 0 and writes the constructor's message into errorBuf, within *errorBufSize.
    /// </summary>
    internal unsafe static ulong DotNetCreateObject(sbyte* dll, sbyte* name, tag_dotNetArgs* arguments, HWND__* parent, tagRECT windowRect, sbyte* errorBuf, uint* errorBufSize)
    {
        DotNetInfo info;

        try
        {
            // The object is added to ObjList.list only after the constructor returns, so a
            // constructor that throws leaves nothing behind in the list.
            info = new DotNetInfo(dll, name, arguments, parent, windowRect);
            ObjList.list.Add(info);
        }
        catch (Exception e)
        {
            // This inner try means that a failure while writing the message still ends in the
            // return of 0 below, and no second exception escapes to the host.
            try
            {
                // A null errorBuf lets a caller learn of the failure without asking for the
                // message.
                if (errorBuf != null)
                {
                    DotNetInfo.outputObject(e.Message, errorBuf, errorBufSize);
                }
            }
            catch (Exception)
            {
            }

            return 0;
        }

        return info.Id();
    }

    internal static void DotNetDeleteObject(ulong objId)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);
            // The entry leaves the list before Dispose runs, so lookups made through ObjList.list
            // after this point do not find an object that is being disposed. When GetObj gave
            // null, Remove finds nothing to remove unless the list holds a null.
            ObjList.list.Remove(info);

            if (info != null)
            {
                info.Dispose();
            }
        }
        catch (Exception)
        {
        }

        return;
    }

    internal static int DotNetGetCaseSensitive(ulong objId)
    {
        try
        {
            DotNetInfo info = ObjList.GetObj(objId);

            if (info == null)
            {
                // A missing object also reads as 0, the same value a case-insensitive object may
                // return, so the host cannot tell these two cases apart from the result.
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
    /// Writes the hosting form's left, top, right and bottom into rect. An object without a window
    /// has no form, and 0 is returned.
    /// </summary>
    internal unsafe static int DotNetGetCoordinates(ulong objId, tagRECT* rect)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);

            if (info == null)
            {
                return 0;
            }

            // GetCoordinates writes the values straight through the host's rect pointer. An
            // exception thrown here is turned into 0, and 1 is returned only when it finishes.
            info.GetCoordinates(rect);
        }
        catch (Exception)
        {
            return 0;
        }

        return 1;
    }

    /// <summary>
    /// Like the getters after it, this returns 1 once DotNetInfo has written its text through
    /// outputBuf and outputBufSize, and 0 when there is no object or a call throws.
    /// </summary>
    internal unsafe static int DotNetGetDllName(ulong objId, sbyte* outputBuf, uint* outputBufSize)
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

    internal unsafe static int DotNetGetEventNames(ulong objId, sbyte* outputBuf, uint* outputBufSize)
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

    internal unsafe static int DotNetGetExceptionMsg(ulong objId, sbyte* outputBuf, uint* outputBufSize)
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

    /// <summary>
    /// A missing object gives 0 here as it does in the other getters; an object without a form is
    /// left for GetFormObj to handle.
    /// </summary>
    internal unsafe static int DotNetGetFormObj(ulong objId, sbyte* outputBuf, uint* outputBufSize)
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

    internal unsafe static int DotNetGetMemberNames(ulong objId, sbyte* outputBuf, uint* outputBufSize)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);

            if (info == null)
            {
                return 0;
            }

            info.GetMemberNames(outputBuf, outputBufSize);
        }
        catch (Exception)
        {
            return 0;
        }

        return 1;
    }

    /// <summary>
    /// resultId is the value that DotNetInvokeMethod returned. The kind of the stored value is
    /// written to returnType, so the host knows how to read outputBuf.
    /// </summary>
    internal unsafe static int DotNetGetMethodResult(ulong objId, uint resultId, tag_dotNetType* returnType, sbyte* outputBuf, uint* outputBufSize)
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

    internal unsafe static int DotNetGetObjName(ulong objId, sbyte* outputBuf, uint* outputBufSize)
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
    /// valueType, when not null, receives the kind of the value that is written.
    /// </summary>
    internal unsafe static int DotNetGetProperty(ulong objId, sbyte* propName, tag_dotNetType* valueType, sbyte* outputBuf, uint* outputBufSize)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);

            if (info == null)
            {
                return 0;
            }

            info.GetProperty(propName, valueType, outputBuf, outputBufSize);
        }
        catch (Exception)
        {
            return 0;
        }

        return 1;
    }

    internal unsafe static HWND__* DotNetGetWindow(ulong objId)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);

            if (info == null)
            {
                // A null handle stands for both an unknown id and a failed lookup.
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

            // HasWindow's int is passed through unchanged; 0 is also what an unknown id returns.
            return info.HasWindow();
        }
        catch (Exception)
        {
            return 0;
        }
    }

    /// <summary>
    /// Returns the id under which DotNetGetMethodResult reads the method's result. Result ids
    /// start at 1, so 0 means failure.
    /// </summary>
    internal unsafe static uint DotNetInvokeMethod(ulong objId, sbyte* methName, tag_dotNetArgs* arguments)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);

            if (info == null)
            {
                return 0;
            }

            // Returns the result id straight from InvokeMethod. DotNetGetMethodResult must be
            // called with it afterwards to fetch the value.
            return info.InvokeMethod(methName, arguments);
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

    /// <summary>
    /// The host's function for subscribed events: the id of the object that raised the event, the
    /// event's name and the id of the event's args.
    /// </summary>
    internal delegate void DotNetEventCallback(ulong objId, [MarshalAs(UnmanagedType.LPStr)] string eventName, ulong eventArgsId);

    /// <summary>
    /// Static, so one callback serves the objects of every id. Holding it in this field keeps the
    /// host's delegate reachable between events.
    /// </summary>
    internal static DotNetEventCallback eventCallback;

    /// <summary>
    /// Replaces the callback that every subscribed event calls. Null stops the calls.
    /// </summary>
    internal static void DotNetSetEventCallback(DotNetEventCallback callback)
    {
        eventCallback = callback;
    }

    internal unsafe static int DotNetSetProperty(ulong objId, sbyte* propName, tag_dotNetType valueType, sbyte* value, uint valueSize)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);

            if (info == null)
            {
                return 0;
            }

            // value points at valueSize bytes that are read according to valueType, in the same
            // way as one argument in tag_dotNetArgs.
            info.SetProperty(propName, valueType, value, valueSize);
        }
        catch (Exception)
        {
            return 0;
        }

        return 1;
    }

    internal unsafe static int DotNetSubscribeToEvent(ulong objId, sbyte* eventName)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);

            if (info == null)
            {
                return 0;
            }

            // Returns 1 after SubscribeToEvent completes; events then reach the host through
            // eventCallback, if one is set.
            info.SubscribeToEvent(eventName);
        }
        catch (Exception)
        {
            return 0;
        }

        return 1;
    }

    internal unsafe static int DotNetUnsubscribeFromEvent(ulong objId, sbyte* eventName)
    {
        DotNetInfo info;

        try
        {
            info = ObjList.GetObj(objId);

            if (info == null)
            {
                return 0;
            }

            // The result mirrors DotNetSubscribeToEvent: 0 for an unknown id or an exception,
            // otherwise 1.
            info.UnsubscribeFromEvent(eventName);
        }
        catch (Exception)
        {
            return 0;
        }

        return 1;
    }
}

/// <summary>
/// Keeps values under ids that only grow, so an id is never handed out twice, even after its entry
/// is removed.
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
        // The counter is raised before it is used. Starting from 0, the first call returns 1 and
        // the second returns 2, and after RemoveResult(1) the next call still returns 3.
        newId = nextId_ + 1u;
        nextId_ = newId;
        entry.id = newId;
        entry.result = result;
        results_.Add(entry);
        // nextId_ now equals newId, so the caller receives the id that was just stored with the
        // entry.
        return nextId_;
    }

    /// <summary>
    /// Scans the list in a line and returns the first entry whose id matches. An unknown id gives
    /// null, which the caller cannot tell apart from a stored null result.
    /// </summary>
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

            // The break must follow Remove. Going on with the foreach after the list has changed
            // would make the enumerator throw InvalidOperationException.
            results_.Remove(entry);
            break;
        }

        return;
    }

    public MethodResults()
    {
        results_ = new List<MethodResult>();
        // Starting at 0 makes the first id 1, which keeps 0 free to mean failure.
        nextId_ = 0u;
    }
}
