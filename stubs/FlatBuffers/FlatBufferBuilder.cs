// Stand-in for FlatBuffers' FlatBufferBuilder of the older class-based C# runtime: its names
// StartObject/EndObject are handed on to the Google.FlatBuffers package, which does the byte work.
namespace FlatBuffers
{
    public class FlatBufferBuilder : Google.FlatBuffers.FlatBufferBuilder
    {
        public FlatBufferBuilder(int initialSize) : base(initialSize)
        {
        }

        public void StartObject(int numfields)
        {
            StartTable(numfields);
        }

        public int EndObject()
        {
            return EndTable();
        }
    }
}
