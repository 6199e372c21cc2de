// Stand-in for FlatBuffers' Table base class of the older class-based C# runtime (the package's
// Table is a struct): reads fields of one table by handing on to the Google.FlatBuffers package's
// Table, which does the byte work.
namespace FlatBuffers
{
    public abstract class Table
    {
        protected int bb_pos;
        protected ByteBuffer bb;

        private Google.FlatBuffers.Table Read
        {
            get { return new Google.FlatBuffers.Table(bb_pos, bb); }
        }

        protected int __offset(int vtableOffset)
        {
            return Read.__offset(vtableOffset);
        }

        protected int __indirect(int offset)
        {
            return Read.__indirect(offset);
        }

        protected string __string(int offset)
        {
            return Read.__string(offset);
        }

        protected int __vector_len(int offset)
        {
            return Read.__vector_len(offset);
        }

        protected int __vector(int offset)
        {
            return Read.__vector(offset);
        }

        protected static bool __has_identifier(ByteBuffer bb, string ident)
        {
            return Google.FlatBuffers.Table.__has_identifier(bb, ident);
        }
    }
}
