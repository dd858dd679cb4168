/*
 * Fixes the rules for converting values between the host's text and .NET: numbers go only where
 * they fit the target type exactly, text fills string-like types, and #N handles pass object N's
 * instance where its type fits. The same conversions choose among method overloads and
 * constructors. The buffer test fixes how much of a returned string is written for a given size.
 */
using Xunit;

/// <summary>The rules the jobs rest on: conversion of each kind, overload choice, the buffers.</summary>
public unsafe class RuleTests
{
    static string SampleDll = typeof(Sample).Assembly.Location.Replace('/', '\\');

    /// <summary>
    /// The live Sample behind an id, used to check what a set actually stored.
    /// </summary>
    static Sample Instance(ulong id)
    {
        return (Sample)ObjList.GetObj(id).GetInstance();
    }

    [Fact]
    public void NumbersConvertOnlyWhereTheyFitExactly()
    {
        ulong id = Host.Create(SampleDll, "Sample");

        // Rejected sets leave the member unchanged, as the final Int 7 and Single 0.5 show: 1.5 is
        // not whole, 40000 exceeds short, -1 is below ulong's range, and 0.1 has no exact float.
        Assert.True(Host.Set(id, "Int", 7));
        Assert.False(Host.Set(id, "Int", 1.5));
        Assert.False(Host.Set(id, "Short", 40000));
        Assert.False(Host.Set(id, "ULong", -1));
        Assert.True(Host.Set(id, "Double", 0.1));
        Assert.Equal("0.1", Host.Get(id, "Double"));
        Assert.True(Host.Set(id, "Single", 0.5));
        Assert.False(Host.Set(id, "Single", 0.1));
        Assert.True(Host.Set(id, "Flag", 1));
        Assert.Equal("1", Host.Get(id, "Flag"));
        Assert.False(Host.Set(id, "Flag", 2));
        // Kinds don't cross: text 7 is not a number, and a number does not fit Value.
        Assert.False(Host.Set(id, "Int", "7"));
        Assert.False(Host.Set(id, "Value", 7));
        Assert.Equal(7, Instance(id).Int);
        Assert.Equal(0.5f, Instance(id).Single);
    }

    [Fact]
    public void TextFillsTheStringLikeTypes()
    {
        ulong id = Host.Create(SampleDll, "Sample");

        Assert.True(Host.Set(id, "Text", "h\u00e9llo"));
        Assert.Equal("h\u00e9llo", Host.Get(id, "Text"));
        Assert.True(Host.Set(id, "Char", "x"));
        // A char needs exactly one character of text; Byte takes one character's code (A gives
        // 65), and the array types take one element per character.
        Assert.False(Host.Set(id, "Char", "xy"));
        Assert.False(Host.Set(id, "Char", ""));
        Assert.True(Host.Set(id, "Byte", "A"));
        Assert.True(Host.Set(id, "Chars", "abc"));
        Assert.True(Host.Set(id, "Bytes", "ab"));
        Assert.False(Host.Set(id, "Text", 5));
        Assert.Equal('x', Instance(id).Char);
        Assert.Equal((byte)65, Instance(id).Byte);
        Assert.Equal(new[] { 'a', 'b', 'c' }, Instance(id).Chars);
        Assert.Equal(new byte[] { 97, 98 }, Instance(id).Bytes);
        Assert.Equal("A", Host.Get(id, "Byte"));
        Assert.Equal("ab", Host.Get(id, "Bytes"));
        Instance(id).SByte = -1;
        // Set directly to -1, SByte reads back as the byte FF, shown as the character U+00FF.
        Assert.Equal("\u00ff", Host.Get(id, "SByte"));
        Instance(id).Text = null;
        // A null string reads as empty text.
        Assert.Equal("", Host.Read((b, n) => Module1.DotNetGetProperty(id, Host.Text("Text"), null, b, n)));
    }

    [Fact]
    public void HandlesPassTheirInstanceWhereTheTypeTakesIt()
    {
        ulong id = Host.Create(SampleDll, "Sample");
        ulong builder = Host.Create("mscorlib", "System.Text.StringBuilder");

        // A handle fits only where the type takes its instance: Other accepts a Sample but not a
        // StringBuilder, an unknown id fails, and Value takes the StringBuilder.
        Assert.True(Host.Set(id, "Other", new Handle(id)));
        Assert.False(Host.Set(id, "Other", new Handle(builder)));
        Assert.False(Host.Set(id, "Other", new Handle(999999)));
        Assert.True(Host.Set(id, "Value", new Handle(builder)));
        Assert.Same(ObjList.GetObj(builder).GetInstance(), Instance(id).Value);
    }

    [Fact]
    public void TheFirstCandidateThatTakesEveryArgumentIsChosen()
    {
        ulong id = Host.Create(SampleDll, "Sample");
        string error;

        // Candidates are tried in order and the first that takes every argument wins: 1 fits bool,
        // so bool is chosen, while 7 goes on to int; x,y matches none.
        Assert.Equal("bool", Host.Call(id, "Pick", 1));
        Assert.Equal("int", Host.Call(id, "Pick", 7));
        Assert.Equal("double", Host.Call(id, "Pick", 1.5));
        Assert.Equal("string", Host.Call(id, "Pick", "x"));
        Assert.Equal("Sample", Host.Call(id, "Pick", new Handle(id)));
        Assert.Equal("int,string", Host.Call(id, "Pick", 2, "x"));
        Assert.Null(Host.Call(id, "Pick", "x", "y"));

        Assert.Equal(5, Instance(Host.Create(SampleDll, "Sample", 5)).Int);
        Assert.Equal("abc", Instance(Host.Create(SampleDll, "Sample", "abc")).Text);
        // Constructors follow the same rule; with no candidate for (1, 2), the message carries no
        // exception text.
        Assert.Equal(0ul, Host.Create(SampleDll, "Sample", out error, 1, 2));
        Assert.Equal("Could not construct object: Sample", error);
    }

    [Fact]
    public void BuffersTakeTheSizeCallThenTheText()
    {
        ulong id = Host.Create(SampleDll, "Sample");
        Host.Set(id, "Text", "h\u00e9llo");
        sbyte* buf = stackalloc sbyte[8];
        uint size = 0;

        Assert.Equal(1, Module1.DotNetGetProperty(id, Host.Text("Text"), null, null, &size));
        // héllo takes 7 bytes: h, é as two, l, l, o and the terminator.
        Assert.Equal(7u, size);
        for (int i = 0; i < 8; i++)
        {
            buf[i] = 120;
        }
        // Size 4 holds h, the two bytes of é and the terminator, and byte 4 stays 120; size 1
        // holds the terminator only.
        size = 4;
        Module1.DotNetGetProperty(id, Host.Text("Text"), null, buf, &size);
        Assert.Equal("h\u00e9", Host.String(buf));
        Assert.Equal(120, buf[4]);
        size = 1;
        Module1.DotNetGetProperty(id, Host.Text("Text"), null, buf, &size);
        Assert.Equal("", Host.String(buf));

        // For an object, the size call predicts the id that the call with a buffer assigns.
        size = 0;
        Module1.DotNetGetProperty(id, Host.Text("Chars"), null, null, &size);
        Host.Set(id, "Value", new Handle(id));
        Module1.DotNetGetProperty(id, Host.Text("Value"), null, null, &size);
        ulong next = DotNetInfo.GetNextId();
        // The size is the digit count of the next id plus the terminator, and Get then returns
        // exactly that id.
        Assert.Equal((uint)next.ToString().Length + 1, size);
        Assert.Equal(next, Host.Id(Host.Get(id, "Value")));
    }
}
