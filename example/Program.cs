/*
 * Drives Module1's exported calls from the command line the way a native host would. It turns its
 * arguments into UTF-8 strings and argument blocks in unmanaged memory, creates one object (inside
 * a Form it shows first when a rectangle is given), then applies each further argument as one
 * operation. Every string the module returns comes back through Read, which makes the size call
 * before the call that fills a buffer. Operations may target other objects by id, such as ones
 * returned as results, and a failure prints the targeted object's exception message.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// Does the native host's part through Module1's entry points: creates the object named by the
/// first two arguments, with the constructor's arguments as Type(a,b), in a window of its own when
/// the third is @left,top,right,bottom, and runs each further argument as one operation on it, or
/// on object N as #N.operation (see README.md).
/// </summary>
internal static unsafe class Program
{
    /// <summary>
    /// Shape of every string getter that Read takes: with a null buffer it writes the needed size,
    /// with a buffer it fills it; 0 means failure and 1 success.
    /// </summary>
    delegate int Output(sbyte* buf, uint* size);

    static int Main(string[] args)
    {
        // Exit code 2 for too few arguments, 1 when creation fails, 0 otherwise.
        if (args.Length < 2)
        {
            Console.WriteLine("usage: Example.exe ASSEMBLY TYPE [@l,t,r,b] [OPERATION...]");
            return 2;
        }
        // Installed before any object exists, so events from every later subscription, on any
        // object, are printed with the ids the module passes.
        Module1.DotNetSetEventCallback((objId, name, argsId) => Console.WriteLine("event " + name + " from #" + objId + ", args #" + argsId));

        Form window = null;
        tagRECT rect = default(tagRECT);
        int first = 2;
        // A third argument such as @10,20,210,120 shows a Form first, so that its Handle exists
        // when the module places the object, and moves the first operation to index 3.
        if (args.Length > 2 && args[2].StartsWith("@"))
        {
            rect = Rect(args[2]);
            window = new Form();
            window.Show();
            first = 3;
        }
        // Capacity goes in through errorSize; the leading zero makes the message read as empty if
        // the module writes nothing.
        sbyte* error = stackalloc sbyte[4096];
        uint errorSize = 4096;
        error[0] = 0;
        string type;
        tag_dotNetArgs* arguments;
        // Sample(5) gives type Sample with one numeric argument; a type without parentheses passes
        // null arguments.
        Parens(args[1], out type, out arguments);
        ulong id = Module1.DotNetCreateObject(Text(args[0]), Text(type), arguments, window == null ? null : (HWND__*)window.Handle, rect, error, &errorSize);
        // An id of 0 means creation failed, and the reason is in error.
        if (id == 0)
        {
            Console.WriteLine("create failed: " + String(error));
            return 1;
        }
        string embedded = "no window";
        if (Module1.DotNetHasWindow(id) == 1)
        {
            embedded = "window 0x" + ((long)Module1.DotNetGetWindow(id)).ToString("x") + ", form #" + Read((b, s) => Module1.DotNetGetFormObj(id, b, s));
        }
        Console.WriteLine("created #" + id + " " + Read((b, s) => Module1.DotNetGetObjName(id, b, s)) + " (" + Read((b, s) => Module1.DotNetGetDllName(id, b, s)) + "), " + embedded);

        // An argument like #7.Width runs Width on object 7; dot > 1 requires at least one
        // character between # and the dot, otherwise the whole text runs on the created object.
        for (int i = first; i < args.Length; i++)
        {
            ulong target = id;
            string operation = args[i];
            int dot = operation.IndexOf('.');
            if (operation.StartsWith("#") && dot > 1)
            {
                target = ulong.Parse(operation.Substring(1, dot - 1));
                operation = operation.Substring(dot + 1);
            }
            // On null, the message is read from the object that was targeted, not from the created
            // one.
            string result = Run(target, operation);
            Console.WriteLine(args[i] + ": " + (result ?? "failed: " + Read((b, s) => Module1.DotNetGetExceptionMsg(target, b, s))));
        }
        Module1.DotNetDeleteObject(id);
        if (window != null)
        {
            window.Dispose();
        }
        return 0;
    }

    /// <summary>Runs one operation and returns what it printed, or null when it failed.</summary>
    static string Run(ulong id, string operation)
    {
        tag_dotNetType* kind = stackalloc tag_dotNetType[1];
        // Prefix operations are checked first: ? lists members and events, +Name and -Name
        // subscribe and unsubscribe, ^N sets case sensitivity and @l,t,r,b moves the window; each
        // reports the state read back.
        if (operation == "?")
        {
            return "members " + Read((b, s) => Module1.DotNetGetMemberNames(id, b, s)) + " events " + Read((b, s) => Module1.DotNetGetEventNames(id, b, s));
        }
        if (operation.StartsWith("+"))
        {
            return Module1.DotNetSubscribeToEvent(id, Text(operation.Substring(1))) == 1 ? "subscribed" : null;
        }
        if (operation.StartsWith("-"))
        {
            return Module1.DotNetUnsubscribeFromEvent(id, Text(operation.Substring(1))) == 1 ? "unsubscribed" : null;
        }
        if (operation.StartsWith("^"))
        {
            Module1.DotNetSetCaseSensitive(id, int.Parse(operation.Substring(1)));
            return "case-sensitive " + Module1.DotNetGetCaseSensitive(id);
        }
        if (operation.StartsWith("@"))
        {
            tagRECT rect;
            Module1.DotNetSetCoordinates(id, Rect(operation));
            // The rectangle is read back from the module, not echoed, so the output shows what the
            // module stored.
            return Module1.DotNetGetCoordinates(id, &rect) == 1 ? rect.left + "," + rect.top + "," + rect.right + "," + rect.bottom : null;
        }
        string method;
        tag_dotNetArgs* arguments;
        // Parens is tried before '=', so text ending in ')' with '(' after its first character is
        // always a call, e.g. Insert(0,"a") calls Insert with 0 and the text a.
        if (Parens(operation, out method, out arguments))
        {
            // 0 means the call failed; otherwise the id names a stored result that is read below.
            uint resultId = Module1.DotNetInvokeMethod(id, Text(method), arguments);
            if (resultId == 0)
            {
                return null;
            }
            string text = Read((b, s) => Module1.DotNetGetMethodResult(id, resultId, kind, b, s));
            // Read gives null when either call fails or the size is zero; a successful call then
            // prints as no result rather than as a failure.
            return text == null ? "no result" : Show(*kind, text);
        }
        int equals = operation.IndexOf('=');
        // equals > 0 requires a name before '='; Width=120 goes through a one-value argument
        // block, so the value's kind is decided as for a method argument.
        if (equals > 0)
        {
            tag_dotNetArgs* value = Args(operation.Substring(equals + 1));
            return Module1.DotNetSetProperty(id, Text(operation.Substring(0, equals)), value->argTypes[0], value->argValues[0], value->argSizes[0]) == 1 ? "set" : null;
        }
        string read = Read((b, s) => Module1.DotNetGetProperty(id, Text(operation), kind, b, s));
        return read == null ? null : Show(*kind, read);
    }

    /// <summary>
    /// Splits Name(a,b) into the name and its arguments (null for none); without parentheses, false
    /// and the whole text as the name.
    /// </summary>
    static bool Parens(string text, out string name, out tag_dotNetArgs* arguments)
    {
        int open = text.IndexOf('(');
        name = text;
        arguments = null;
        // open <= 0 also rejects text that starts with '(', so the name is never empty; Name()
        // gives an empty inner part and null arguments.
        if (open <= 0 || !text.EndsWith(")"))
        {
            return false;
        }
        string inner = text.Substring(open + 1, text.Length - open - 2);
        name = text.Substring(0, open);
        arguments = inner.Length == 0 ? null : Args(inner.Split(','));
        return true;
    }

    /// <summary>
    /// An object's text is its id, usable later as #N; numbers print bare and anything else is
    /// quoted.
    /// </summary>
    static string Show(tag_dotNetType kind, string text)
    {
        return kind == tag_dotNetType.pvxDotNetObject ? "object #" + text : kind == tag_dotNetType.pvxDotNetNum ? "number " + text : "text \"" + text + "\"";
    }

    /// <summary>"text" is text, #N the handle of object N, a number a number, anything else text.</summary>
    static tag_dotNetArgs* Args(string[] values)
    {
        // A header plus three parallel arrays indexed by argument position, each in its own
        // unmanaged block.
        tag_dotNetArgs* args = (tag_dotNetArgs*)Alloc(sizeof(tag_dotNetArgs));
        args->numArgs = values.Length;
        args->argTypes = (tag_dotNetType*)Alloc(sizeof(tag_dotNetType) * values.Length);
        args->argValues = (sbyte**)Alloc(IntPtr.Size * values.Length);
        args->argSizes = (uint*)Alloc(sizeof(uint) * values.Length);
        for (int i = 0; i < values.Length; i++)
        {
            string value = values[i];
            double number;
            tag_dotNetType kind = tag_dotNetType.pvxDotNetString;
            // Length >= 2 keeps a lone quote from being stripped; "7" becomes the text 7 rather
            // than a number.
            if (value.Length >= 2 && value.StartsWith("\"") && value.EndsWith("\""))
            {
                value = value.Substring(1, value.Length - 2);
            }
            else if (value.StartsWith("#"))
            {
                // #12 passes the digits 12 with the object kind.
                value = value.Substring(1);
                kind = tag_dotNetType.pvxDotNetObject;
            }
            else if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                // Invariant culture, so 1.5 always parses with a dot; NumberStyles.Float also
                // accepts -2 and 1e3.
                kind = tag_dotNetType.pvxDotNetNum;
            }
            args->argTypes[i] = kind;
            args->argValues[i] = Text(value);
            // UTF-8 byte count without the terminator that Text appends, e.g. 2 for é.
            args->argSizes[i] = (uint)Encoding.UTF8.GetByteCount(value);
        }
        return args;
    }

    static tag_dotNetArgs* Args(string value)
    {
        return Args(new string[] { value });
    }

    static tagRECT Rect(string text)
    {
        // Substring(1) drops the leading @; @10,20,210,120 gives left 10, top 20, right 210,
        // bottom 120.
        string[] parts = text.Substring(1).Split(',');
        return new tagRECT { left = int.Parse(parts[0]), top = int.Parse(parts[1]), right = int.Parse(parts[2]), bottom = int.Parse(parts[3]) };
    }

    /// <summary>The host's memory: what is handed over lives until the program ends.</summary>
    static void* Alloc(int size)
    {
        // Asks for at least one byte even when size is 0.
        return System.Runtime.InteropServices.Marshal.AllocHGlobal(Math.Max(size, 1)).ToPointer();
    }

    static sbyte* Text(string text)
    {
        // The appended \0 terminates every string; héllo becomes 6 UTF-8 bytes plus the
        // terminator, 7 in all.
        byte[] bytes = Encoding.UTF8.GetBytes(text + "\0");
        sbyte* p = (sbyte*)Alloc(bytes.Length);
        for (int i = 0; i < bytes.Length; i++)
        {
            p[i] = (sbyte)bytes[i];
        }
        return p;
    }

    /// <summary>The size call, then the call with a buffer; null when either fails or writes nothing.</summary>
    static string Read(Output output)
    {
        uint size = 0;
        // The first call writes the needed length with the terminator included, e.g. 4 for abc.
        if (output(null, &size) == 0 || size == 0)
        {
            return null;
        }
        // The buffer matches the reported size and lives only until Read returns, so the text is
        // copied into a string first.
        sbyte* buf = stackalloc sbyte[(int)size];
        return output(buf, &size) == 1 ? String(buf) : null;
    }

    static string String(sbyte* buf)
    {
        int length = 0;
        // Stops at the first zero byte, which the filling calls write at the end.
        while (buf[length] != 0)
        {
            length++;
        }
        return Encoding.UTF8.GetString((byte*)buf, length);
    }
}
