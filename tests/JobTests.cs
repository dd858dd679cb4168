/*
 * Exercises each of Module1's exported jobs end to end: creation, properties, methods, member
 * lists, case rules, window embedding, events and deletion. Most steps go through the Host
 * helpers, and some make raw Module1 calls to check the buffer protocol itself. Objects are known
 * only by the ulong ids the module hands out. Where a test must look past the text interface,
 * ObjList.GetObj(id).GetInstance() reaches the live object. All tests share the module's object
 * table and its single event callback.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

/// <summary>One test for each job, through Module1's entry points as the host calls them.</summary>
public unsafe class JobTests
{
    /// <summary>
    /// Backslashes so that the module receives a Windows-style path, as
    /// CreatesFromPathWithBackslashes checks.
    /// </summary>
    static string SampleDll = typeof(Sample).Assembly.Location.Replace('/', '\\');

    [Fact]
    public void CreatesFromAssemblyNameAndType()
    {
        // The third argument reaches the StringBuilder constructor, so ToString returns it; the
        // assembly and type names come back exactly as given.
        ulong id = Host.Create("mscorlib", "System.Text.StringBuilder", "abc");

        Assert.NotEqual(0ul, id);
        Assert.Equal("abc", Host.Call(id, "ToString"));
        Assert.Equal("mscorlib", Host.Read((b, s) => Module1.DotNetGetDllName(id, b, s)));
        Assert.Equal("System.Text.StringBuilder", Host.Read((b, s) => Module1.DotNetGetObjName(id, b, s)));
    }

    [Fact]
    public void CreatesFromPathWithBackslashes()
    {
        Assert.Contains("\\", SampleDll);
        // Argument 5 selects the numeric constructor, read back through Int.
        ulong id = Host.Create(SampleDll, "Sample", 5);

        Assert.Equal("5", Host.Get(id, "Int"));
    }

    [Fact]
    public void StaticClassHasNoInstanceButStaticMembersWork()
    {
        ulong id = Host.Create("mscorlib", "System.Math");

        Assert.NotEqual(0ul, id);
        // A static type still gets an id but no instance; static members are reached through that
        // id, and Pow(2,3) reads back as 8.
        Assert.Null(ObjList.GetObj(id).GetInstance());
        Assert.Equal("8", Host.Call(id, "Pow", 2, 3));
        Assert.StartsWith("3.14159", Host.Get(id, "PI"));
    }

    [Fact]
    public void FailedCreationReportsItsMessage()
    {
        string error;

        // The module checks the assembly, then the type, then the constructor. A .dll suffix is
        // dropped from the name it reports, and ö survives the UTF-8 round trip.
        Assert.Equal(0ul, Host.Create("No.Such.Assembly", "X", out error));
        Assert.Equal("Could not find/load DLL: No.Such.Assembly", error);
        Assert.Equal(0ul, Host.Create("N\u00f6.Such.dll", "X", out error));
        Assert.Equal("Could not find/load DLL: N\u00f6.Such", error);
        Assert.Equal(0ul, Host.Create("mscorlib", "System.NoSuchType", out error));
        Assert.Equal("Could not find/load object: System.NoSuchType", error);
        Assert.Equal(0ul, Host.Create("System", "System.Uri", out error, "not a uri"));
        // The constructor's exception text follows a blank line and a .NET Exception heading.
        Assert.StartsWith("Could not construct object: System.Uri\n\n.NET Exception:\n", error);
        Assert.Contains("UriFormatException", error);
    }

    [Fact]
    public void StarOpensTheListDialogs()
    {
        string error;
        // A * for the assembly or the type asks through a list dialog; AnswerDialogs supplies the
        // choices, and a null choice aborts creation with the messages checked below.
        using (Host.AnswerDialogs("System.Windows.Forms", "System.Windows.Forms.Button"))
        {
            ulong id = Host.Create("*", "*", out error);

            // Success leaves the error buffer empty.
            Assert.Equal("", error);
            Assert.Equal("System.Windows.Forms.Button", Host.Read((b, s) => Module1.DotNetGetObjName(id, b, s)));
        }
        using (Host.AnswerDialogs(new string[] { null }))
        {
            Assert.Equal(0ul, Host.Create("*", "System.Object", out error));
            Assert.Equal("System DLL selection aborted", error);
        }
        using (Host.AnswerDialogs(new string[] { null }))
        {
            Assert.Equal(0ul, Host.Create("System.Windows.Forms", "*", out error));
            Assert.Equal("System object selection aborted", error);
        }
    }

    [Fact]
    public void ReadsAndSetsPropertiesAndFields()
    {
        ulong id = Host.Create("System.Windows.Forms", "System.Windows.Forms.Button");
        tag_dotNetType kind;

        // Width reads back as number text of number kind, and the bool Enabled, set with 0, reads
        // back as 0.
        Assert.True(Host.Set(id, "Width", 120));
        Assert.Equal("120", Host.Get(id, "Width", out kind));
        Assert.Equal(tag_dotNetType.pvxDotNetNum, kind);
        Assert.True(Host.Set(id, "Enabled", 0));
        Assert.Equal("0", Host.Get(id, "Enabled"));
        // Set and Get spell the notpvx_ prefix in different case and reach Text either way, as the
        // size of 6 below (Press plus the terminator) confirms.
        Assert.True(Host.Set(id, "notpvx_Text", "Press"));
        Assert.Equal("Press", Host.Get(id, "NotPvx_Text", out kind));
        Assert.Equal(tag_dotNetType.pvxDotNetString, kind);
        // A null Tag reads as empty text of string kind rather than failing.
        Assert.Equal("", Host.Get(id, "Tag", out kind));
        Assert.Equal(tag_dotNetType.pvxDotNetString, kind);

        // An object value comes back as the text of a new id, which then works like any created
        // object.
        string font = Host.Get(id, "Font", out kind);
        Assert.Equal(tag_dotNetType.pvxDotNetObject, kind);
        Assert.Equal("System.Drawing.Font", Host.Read((b, s) => Module1.DotNetGetObjName(Host.Id(font), b, s)));
        Assert.NotEmpty(Host.Get(Host.Id(font), "Name"));

        ulong sample = Host.Create(SampleDll, "Sample");
        // new Handle(sample) passes object sample itself, so Other refers to the same instance.
        Assert.True(Host.Set(sample, "Other", new Handle(sample)));
        Assert.Same(ObjList.GetObj(sample).GetInstance(), ((Sample)ObjList.GetObj(sample).GetInstance()).Other);

        uint size = 0;
        // A size call only: kind and buffer may both be null.
        Assert.Equal(1, Module1.DotNetGetProperty(id, Host.Text("Text"), null, null, &size));
        Assert.Equal(6u, size);
        // An unknown name fails both ways, Get with null and Set with false.
        Assert.Null(Host.Get(id, "NoSuchProperty"));
        Assert.False(Host.Set(id, "NoSuchProperty", 1));
    }

    [Fact]
    public void CallsMethodsAndReadsTheResultOnce()
    {
        ulong id = Host.Create("mscorlib", "System.Text.StringBuilder", "bc");
        tag_dotNetType kind;

        Assert.NotNull(Host.Call(id, "Insert", 0, "a"));
        Assert.Equal("abc", Host.Call(id, "ToString"));

        // The invoke returns a result id; the size call reports string kind and 4 (abc plus the
        // terminator), and the buffer call may pass null for kind.
        uint resultId = Module1.DotNetInvokeMethod(id, Host.Text("ToString"), null);
        uint size = 0;
        Assert.Equal(1, Module1.DotNetGetMethodResult(id, resultId, &kind, null, &size));
        Assert.Equal(tag_dotNetType.pvxDotNetString, kind);
        Assert.Equal(4u, size);
        sbyte* buf = stackalloc sbyte[4];
        Module1.DotNetGetMethodResult(id, resultId, null, buf, &size);
        Assert.Equal("abc", Host.String(buf));

        // After the buffer read the result is gone, so a further size call fails and leaves size
        // at 99.
        size = 99;
        Module1.DotNetGetMethodResult(id, resultId, null, null, &size);
        Assert.Equal(99u, size);
    }

    [Fact]
    public void ListsMemberAndEventNames()
    {
        ulong math = Host.Create("mscorlib", "System.Math");
        ulong button = Host.Create("System.Windows.Forms", "System.Windows.Forms.Button");

        // Members form a comma list with data members before methods; methods end in (), and $
        // marks string-typed members such as Text$ and ToString$().
        string members = Host.Read((b, s) => Module1.DotNetGetMemberNames(math, b, s));
        Assert.Contains("PI,", members);
        Assert.Contains(",Abs(),", members);
        Assert.True(members.IndexOf("PI,") < members.IndexOf("Abs()"));
        members = Host.Read((b, s) => Module1.DotNetGetMemberNames(button, b, s));
        Assert.Contains(",Text$,", members);
        Assert.Contains(",ToString$(),", members);
        Assert.Contains("Click,", Host.Read((b, s) => Module1.DotNetGetEventNames(button, b, s)));
    }

    [Fact]
    public void CaseSensitivityDecidesWhatIsFound()
    {
        ulong id = Host.Create("mscorlib", "System.Text.StringBuilder");

        // Lookups ignore case by default (0), so capacity reaches Capacity. With 1, lowercase
        // names fail for properties and methods alike, and 0 accepts CAPACITY again.
        Assert.Equal(0, Module1.DotNetGetCaseSensitive(id));
        Assert.True(Host.Set(id, "capacity", 40));
        Module1.DotNetSetCaseSensitive(id, 1);
        Assert.Equal(1, Module1.DotNetGetCaseSensitive(id));
        Assert.Null(Host.Get(id, "capacity"));
        Assert.Null(Host.Call(id, "tostring"));
        Assert.Equal("40", Host.Get(id, "Capacity"));
        Module1.DotNetSetCaseSensitive(id, 0);
        Assert.Equal("40", Host.Get(id, "CAPACITY"));
    }

    [Fact]
    public void KeepsTheExceptionTextOfAFailedCall()
    {
        ulong id = Host.Create("mscorlib", "System.Text.StringBuilder", "abc");

        // Remove(2, 5) on abc runs past the end; the call returns null, and the exception's text
        // stays readable on the object.
        Assert.Null(Host.Call(id, "Remove", 2, 5));
        Assert.Contains("ArgumentOutOfRangeException", Host.Read((b, s) => Module1.DotNetGetExceptionMsg(id, b, s)));
    }

    [Fact]
    public void EmbedsAControlInTheHostWindow()
    {
        using (Form host = new Form())
        {
            string error;
            // The rectangle is in host-window coordinates, so the form is 200 by 100 at left 10,
            // and the control fills it from 0, with Width 200.
            tagRECT rect = new tagRECT { left = 10, top = 20, right = 210, bottom = 120 };
            ulong id = Host.Create("System.Windows.Forms", "System.Windows.Forms.Button", (HWND__*)host.Handle, rect, out error);

            Assert.Equal(1, Module1.DotNetHasWindow(id));
            Assert.True(Module1.DotNetGetWindow(id) != null);
            ulong form = Host.Id(Host.Read((b, s) => Module1.DotNetGetFormObj(id, b, s)));
            Assert.Equal("10", Host.Get(form, "Left"));
            Assert.Equal("100", Host.Get(form, "Height"));
            Assert.Equal("0", Host.Get(id, "Left"));
            Assert.Equal("200", Host.Get(id, "Width"));

            Host.Set(id, "Left", 5);
            Host.Set(id, "Width", 190);
            // After the control moves to Left 5 with Width 190, it keeps its 5-pixel margins when
            // the form grows to 300 by 200: 300 - 5 - 5 = 290, and its height follows to 200.
            Module1.DotNetSetCoordinates(id, new tagRECT { left = 0, top = 0, right = 300, bottom = 200 });
            Assert.Equal("5", Host.Get(id, "Left"));
            Assert.Equal("290", Host.Get(id, "Width"));
            Assert.Equal("200", Host.Get(id, "Height"));
            tagRECT read;
            // Reads back the rectangle last set.
            Assert.Equal(1, Module1.DotNetGetCoordinates(id, &read));
            Assert.Equal(new[] { 0, 0, 300, 200 }, new[] { read.left, read.top, read.right, read.bottom });
        }
    }

    [Fact]
    public void SubscribedEventsReachTheHostCallback()
    {
        List<string> received = new List<string>();
        // The callback is process-wide, so this test installs its own and clears it at the end.
        Module1.DotNetSetEventCallback((objId, name, argsId) => received.Add(objId + " " + name + " " + argsId));
        ulong id = Host.Create("System.Windows.Forms", "System.Windows.Forms.Button");

        Assert.Equal(1, Module1.DotNetSubscribeToEvent(id, Host.Text("Click")));
        // PerformClick raises Click before the invoke returns, so the event is already recorded.
        Assert.NotEqual(0u, Module1.DotNetInvokeMethod(id, Host.Text("PerformClick"), null));
        Assert.Single(received);
        string[] parts = received[0].Split(' ');
        // The callback receives the button's id, the event name and the id of a registered
        // System.EventArgs object for the arguments.
        Assert.Equal(id.ToString() + " Click", parts[0] + " " + parts[1]);
        Assert.Equal("System.EventArgs", Host.Read((b, s) => Module1.DotNetGetObjName(ulong.Parse(parts[2]), b, s)));

        Assert.Equal(1, Module1.DotNetUnsubscribeFromEvent(id, Host.Text("Click")));
        Module1.DotNetInvokeMethod(id, Host.Text("PerformClick"), null);
        // After unsubscribing, a click adds nothing, and an unknown event name returns 0.
        Assert.Single(received);
        Assert.Equal(0, Module1.DotNetSubscribeToEvent(id, Host.Text("NoSuchEvent")));
        Module1.DotNetSetEventCallback(null);
    }

    [Fact]
    public void DeletedObjectsAreGoneAndEmbeddedControlsDisposed()
    {
        using (Form host = new Form())
        {
            string error;
            tagRECT rect = new tagRECT { right = 100, bottom = 30 };
            ulong id = Host.Create("System.Windows.Forms", "System.Windows.Forms.Button", (HWND__*)host.Handle, rect, out error);
            Button button = (Button)ObjList.GetObj(id).GetInstance();

            // Deleting removes the id from ObjList, makes name reads fail and disposes the
            // embedded Button.
            Module1.DotNetDeleteObject(id);

            Assert.Null(ObjList.GetObj(id));
            Assert.Null(Host.Read((b, s) => Module1.DotNetGetObjName(id, b, s)));
            Assert.True(button.IsDisposed);
        }
    }
}
