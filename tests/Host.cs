using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A handle, as the host passes an object that it holds.</summary>
public struct Handle
{
    public ulong Id;
    public Handle(ulong id) { Id = id; }
}

/// <summary>
/// Does what the native host does around Module1's entry points: host bytes, argument lists and
/// the two-call buffers. Memory it hands over stays allocated for the test run.
/// </summary>
internal static unsafe class Host
{
    public delegate int Output(sbyte* buf, uint* size);

    public static sbyte* Text(string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text + "\0");
        IntPtr p = Marshal.AllocHGlobal(bytes.Length);
        Marshal.Copy(bytes, 0, p, bytes.Length);
        return (sbyte*)p;
    }

    /// <summary>A number gives a number, a string text, a Handle an object.</summary>
    public static tag_dotNetArgs* Args(params object[] values)
    {
        tag_dotNetArgs* args = (tag_dotNetArgs*)Marshal.AllocHGlobal(sizeof(tag_dotNetArgs));
        int n = Math.Max(values.Length, 1);
        args->numArgs = values.Length;
        args->argTypes = (tag_dotNetType*)Marshal.AllocHGlobal(sizeof(tag_dotNetType) * n);
        args->argValues = (sbyte**)Marshal.AllocHGlobal(IntPtr.Size * n);
        args->argSizes = (uint*)Marshal.AllocHGlobal(sizeof(uint) * n);
        for (int i = 0; i < values.Length; i++)
        {
            string text;
            args->argTypes[i] = Kind(values[i], out text);
            args->argValues[i] = Text(text);
            args->argSizes[i] = (uint)Encoding.UTF8.GetByteCount(text);
        }
        return args;
    }

    public static tag_dotNetType Kind(object value, out string text)
    {
        if (value is Handle)
        {
            text = ((Handle)value).Id.ToString();
            return tag_dotNetType.pvxDotNetObject;
        }
        if (value is string)
        {
            text = (string)value;
            return tag_dotNetType.pvxDotNetString;
        }
        text = Convert.ToString(value, CultureInfo.InvariantCulture);
        return tag_dotNetType.pvxDotNetNum;
    }

    public static ulong Create(string dll, string type, params object[] args)
    {
        string error;
        return Create(dll, type, out error, args);
    }

    public static ulong Create(string dll, string type, out string error, params object[] args)
    {
        return Create(dll, type, null, default(tagRECT), out error, args);
    }

    public static ulong Create(string dll, string type, HWND__* parent, tagRECT rect, out string error, params object[] args)
    {
        sbyte* buf = stackalloc sbyte[4000];
        uint size = 4000;
        buf[0] = 0;
        ulong id = Module1.DotNetCreateObject(Text(dll), Text(type), args.Length == 0 ? null : Args(args), parent, rect, buf, &size);
        error = String(buf);
        return id;
    }

    /// <summary>Asks for the size, then reads with a buffer of that size; null when a call fails or writes nothing.</summary>
    public static string Read(Output output)
    {
        uint size = 0;
        if (output(null, &size) == 0 || size == 0)
        {
            return null;
        }
        sbyte* buf = stackalloc sbyte[(int)size];
        if (output(buf, &size) == 0)
        {
            return null;
        }
        return String(buf);
    }

    public static string String(sbyte* buf)
    {
        int length = 0;
        while (buf[length] != 0)
        {
            length++;
        }
        return Encoding.UTF8.GetString((byte*)buf, length);
    }

    public static string Get(ulong id, string name)
    {
        tag_dotNetType kind;
        return Get(id, name, out kind);
    }

    public static string Get(ulong id, string name, out tag_dotNetType kind)
    {
        tag_dotNetType* k = stackalloc tag_dotNetType[1];
        *k = (tag_dotNetType)(-1);
        string value = Read((b, s) => Module1.DotNetGetProperty(id, Text(name), k, b, s));
        kind = *k;
        return value;
    }

    public static bool Set(ulong id, string name, object value)
    {
        string text;
        tag_dotNetType kind = Kind(value, out text);
        return Module1.DotNetSetProperty(id, Text(name), kind, Text(text), (uint)Encoding.UTF8.GetByteCount(text)) == 1;
    }

    /// <summary>Calls the method and reads its result by id; null when the call fails.</summary>
    public static string Call(ulong id, string method, params object[] args)
    {
        uint resultId = Module1.DotNetInvokeMethod(id, Text(method), args.Length == 0 ? null : Args(args));
        if (resultId == 0)
        {
            return null;
        }
        return Read((b, s) => Module1.DotNetGetMethodResult(id, resultId, null, b, s));
    }

    public static ulong Id(string handle)
    {
        return ulong.Parse(handle, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Answers the list dialogs that open next, one entry each (null cancels), as a person would:
    /// it selects the entry in the list and presses OK.
    /// </summary>
    public static Timer AnswerDialogs(params string[] entries)
    {
        Queue<string> answers = new Queue<string>(entries);
        Timer timer = new Timer();
        timer.Interval = 50;
        timer.Tick += delegate
        {
            foreach (Form form in Application.OpenForms)
            {
                ListSelectionDialog dialog = form as ListSelectionDialog;
                if (dialog == null || !dialog.Visible || answers.Count == 0)
                {
                    continue;
                }
                string entry = answers.Dequeue();
                if (entry == null)
                {
                    ((Button)dialog.CancelButton).PerformClick();
                    return;
                }
                dialog.listBox.SelectedItem = entry;
                ((Button)dialog.AcceptButton).PerformClick();
                return;
            }
        };
        timer.Start();
        return timer;
    }
}
