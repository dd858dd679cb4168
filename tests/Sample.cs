/// <summary>
/// A type with a member of each kind that a host value converts to, loaded by the tests from
/// their own assembly's path.
/// </summary>
public class Sample
{
    public int Int;
    public short Short;
    public ulong ULong;
    public float Single;
    public double Double;
    public bool Flag;
    public char Char;
    public byte Byte;
    public sbyte SByte;
    public string Text;
    public char[] Chars;
    public byte[] Bytes;
    public Sample Other;
    public object Value;

    public Sample()
    {
    }

    public Sample(int number)
    {
        Int = number;
    }

    public Sample(string text)
    {
        Text = text;
    }

    public string Pick(bool value) { return "bool"; }
    public string Pick(int value) { return "int"; }
    public string Pick(double value) { return "double"; }
    public string Pick(string value) { return "string"; }
    public string Pick(Sample value) { return "Sample"; }
    public string Pick(int number, string text) { return "int,string"; }
}
