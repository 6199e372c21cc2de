// Stand-in for FlatBuffers' offset types of the older class-based C# runtime (the package's
// Offset<T> takes only structs): where a finished table, string or vector sits, counted from the
// end of the buffer; 0 means "not set". The package's builder, which does the byte work, returns
// its own string and vector offsets, converted here.
namespace FlatBuffers
{
    public struct Offset<T> where T : class
    {
        public int Value;

        public Offset(int value)
        {
            Value = value;
        }
    }

    public struct StringOffset
    {
        public int Value;

        public StringOffset(int value)
        {
            Value = value;
        }

        public static implicit operator StringOffset(Google.FlatBuffers.StringOffset offset)
        {
            return new StringOffset(offset.Value);
        }
    }

    public struct VectorOffset
    {
        public int Value;

        public VectorOffset(int value)
        {
            Value = value;
        }

        public static implicit operator VectorOffset(Google.FlatBuffers.VectorOffset offset)
        {
            return new VectorOffset(offset.Value);
        }
    }
}
