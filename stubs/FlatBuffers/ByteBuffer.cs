// Stand-in for FlatBuffers' ByteBuffer under the older runtime's namespace; the Google.FlatBuffers
// package does the byte work.
namespace FlatBuffers
{
    public class ByteBuffer : Google.FlatBuffers.ByteBuffer
    {
        public ByteBuffer(byte[] buffer) : base(buffer)
        {
        }
    }
}
