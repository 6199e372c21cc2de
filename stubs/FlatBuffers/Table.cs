// Stand-in for FlatBuffers' Table base class (the older class-based C# runtime): reads fields of
// one table through its vtable in a ByteBuffer.
using System.Text;

namespace FlatBuffers
{
    public abstract class Table
    {
        protected int bb_pos;
        protected ByteBuffer bb;

        /// <summary>
        /// Offset of a field from the table start, read from the vtable; 0 when the field is
        /// absent (the vtable is shorter or its slot is 0).
        /// </summary>
        protected int __offset(int vtableOffset)
        {
            int vtable = bb_pos - bb.GetInt(bb_pos);
            return vtableOffset < bb.GetShort(vtable) ? bb.GetShort(vtable + vtableOffset) : 0;
        }

        /// <summary>
        /// Follows the uoffset stored at an absolute position.
        /// </summary>
        protected int __indirect(int offset)
        {
            return offset + bb.GetInt(offset);
        }

        /// <summary>
        /// Reads the string that the uoffset at an absolute position points to: a length, then
        /// UTF-8 bytes.
        /// </summary>
        protected string __string(int offset)
        {
            offset += bb.GetInt(offset);
            int len = bb.GetInt(offset);
            return Encoding.UTF8.GetString(bb.Data, offset + 4, len);
        }

        /// <summary>
        /// Element count of the vector in the field at this vtable-relative offset.
        /// </summary>
        protected int __vector_len(int offset)
        {
            offset += bb_pos;
            offset += bb.GetInt(offset);
            return bb.GetInt(offset);
        }

        /// <summary>
        /// Absolute position of the first element of the vector in the field at this offset.
        /// </summary>
        protected int __vector(int offset)
        {
            offset += bb_pos;
            return offset + bb.GetInt(offset) + 4;
        }

        /// <summary>
        /// True when the four bytes after the root offset spell the identifier.
        /// </summary>
        protected static bool __has_identifier(ByteBuffer bb, string ident)
        {
            if (ident.Length != 4 || bb.Length - bb.Position < 8)
            {
                return false;
            }
            for (int i = 0; i < 4; i++)
            {
                if (ident[i] != (char)bb.Get(bb.Position + 4 + i))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
