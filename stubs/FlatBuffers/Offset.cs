// Stand-in for FlatBuffers' offset types: where a finished table, string or vector sits, counted
// from the end of the buffer under construction; 0 means "not set".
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
    }

    public struct VectorOffset
    {
        public int Value;

        public VectorOffset(int value)
        {
            Value = value;
        }
    }
}
