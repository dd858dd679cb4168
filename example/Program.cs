using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// Does the native host's part through Module1's entry points: creates the object named by the
/// first two arguments, in a window of its own when the third is @left,top,right,bottom, and runs
/// each further argument as one operation on it (see README.md).
/// </summary>
internal static unsafe class Program
{
    delegate int Output(sbyte* buf, uint* size);

    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.WriteLine("usage: Example.exe ASSEMBLY TYPE [@l,t,r,b] [OPERATION...]");
            return 2;
        }
        Module1.DotNetSetEventCallback((objId, name, argsId) => Console.WriteLine("event " + name + " from #" + objId + ", args #" + argsId));

        Form window = null;
        tagRECT rect = default(tagRECT);
        int first = 2;
        if (args.Length > 2 && args[2].StartsWith("@"))
        {
            rect = Rect(args[2]);
            window = new Form();
            window.Show();
            first = 3;
        }
        sbyte* error = stackalloc sbyte[4096];
        uint errorSize = 4096;
        error[0] = 0;
        ulong id = Module1.DotNetCreateObject(Text(args[0]), Text(args[1]), null, window == null ? null : (HWND__*)window.Handle, rect, error, &errorSize);
        if (id == 0)
        {
            Console.WriteLine("create failed: " + String(error));
            return 1;
        }
        Console.WriteLine("created #" + id + " " + Read((b, s) => Module1.DotNetGetObjName(id, b, s)));

        for (int i = first; i < args.Length; i++)
        {
            string result = Run(id, args[i]);
            Console.WriteLine(args[i] + ": " + (result ?? "failed: " + Read((b, s) => Module1.DotNetGetExceptionMsg(id, b, s))));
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
        if (operation.StartsWith("@"))
        {
            tagRECT rect;
            Module1.DotNetSetCoordinates(id, Rect(operation));
            return Module1.DotNetGetCoordinates(id, &rect) == 1 ? rect.left + "," + rect.top + "," + rect.right + "," + rect.bottom : null;
        }
        int open = operation.IndexOf('(');
        if (open > 0 && operation.EndsWith(")"))
        {
            string inner = operation.Substring(open + 1, operation.Length - open - 2);
            uint resultId = Module1.DotNetInvokeMethod(id, Text(operation.Substring(0, open)), inner.Length == 0 ? null : Args(inner.Split(',')));
            if (resultId == 0)
            {
                return null;
            }
            string text = Read((b, s) => Module1.DotNetGetMethodResult(id, resultId, kind, b, s));
            return text == null ? "no result" : Show(*kind, text);
        }
        int equals = operation.IndexOf('=');
        if (equals > 0)
        {
            tag_dotNetArgs* value = Args(operation.Substring(equals + 1));
            return Module1.DotNetSetProperty(id, Text(operation.Substring(0, equals)), value->argTypes[0], value->argValues[0], value->argSizes[0]) == 1 ? "set" : null;
        }
        string read = Read((b, s) => Module1.DotNetGetProperty(id, Text(operation), kind, b, s));
        return read == null ? null : Show(*kind, read);
    }

    static string Show(tag_dotNetType kind, string text)
    {
        return kind == tag_dotNetType.pvxDotNetObject ? "object #" + text : kind == tag_dotNetType.pvxDotNetNum ? "number " + text : "text \"" + text + "\"";
    }

    /// <summary>"text" is text, #N the handle of object N, a number a number, anything else text.</summary>
    static tag_dotNetArgs* Args(string[] values)
    {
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
            if (value.Length >= 2 && value.StartsWith("\"") && value.EndsWith("\""))
            {
                value = value.Substring(1, value.Length - 2);
            }
            else if (value.StartsWith("#"))
            {
                value = value.Substring(1);
                kind = tag_dotNetType.pvxDotNetObject;
            }
            else if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                kind = tag_dotNetType.pvxDotNetNum;
            }
            args->argTypes[i] = kind;
            args->argValues[i] = Text(value);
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
        string[] parts = text.Substring(1).Split(',');
        return new tagRECT { left = int.Parse(parts[0]), top = int.Parse(parts[1]), right = int.Parse(parts[2]), bottom = int.Parse(parts[3]) };
    }

    /// <summary>The host's memory: what is handed over lives until the program ends.</summary>
    static void* Alloc(int size)
    {
        return System.Runtime.InteropServices.Marshal.AllocHGlobal(Math.Max(size, 1)).ToPointer();
    }

    static sbyte* Text(string text)
    {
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
        if (output(null, &size) == 0 || size == 0)
        {
            return null;
        }
        sbyte* buf = stackalloc sbyte[(int)size];
        return output(buf, &size) == 1 ? String(buf) : null;
    }

    static string String(sbyte* buf)
    {
        int length = 0;
        while (buf[length] != 0)
        {
            length++;
        }
        return Encoding.UTF8.GetString((byte*)buf, length);
    }
}
