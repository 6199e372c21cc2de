// Stand-in for FlatBuffers' FlatBufferBuilder (the older class-based C# runtime): builds a buffer
// back to front, tables with shared vtables, strings, vectors of offsets, and the finished root
// with its file identifier.
using System;
using System.Collections.Generic;
using System.Text;

namespace FlatBuffers
{
    public class FlatBufferBuilder
    {
        private ByteBuffer _bb;
        private int _space;
        private int _minAlign = 1;

        // Field positions of the open table, by field index (0 = not written).
        private int[] _vtable;
        private int _objectStart;
        private bool _nested;
        private int _vectorNumElems;
        private readonly List<int> _vtables = new List<int>();

        public FlatBufferBuilder(int initialSize)
        {
            if (initialSize <= 0)
            {
                initialSize = 1;
            }
            _bb = new ByteBuffer(new byte[initialSize]);
            _space = initialSize;
        }

        /// <summary>
        /// Bytes written so far, which is also the offset of the last thing written.
        /// </summary>
        private int Offset
        {
            get { return _bb.Length - _space; }
        }

        public byte[] SizedByteArray()
        {
            return _bb.ToSizedArray();
        }

        private void Pad(int size)
        {
            for (int i = 0; i < size; i++)
            {
                _bb.PutByte(--_space, 0);
            }
        }

        /// <summary>
        /// Pads so that after additionalBytes more bytes a value of this size is aligned, growing
        /// the buffer when it runs out of room.
        /// </summary>
        private void Prep(int size, int additionalBytes)
        {
            if (size > _minAlign)
            {
                _minAlign = size;
            }
            int alignSize = (~(_bb.Length - _space + additionalBytes) + 1) & (size - 1);
            while (_space < alignSize + size + additionalBytes)
            {
                int oldSize = _bb.Length;
                _bb.GrowFront(oldSize * 2);
                _space += oldSize;
            }
            Pad(alignSize);
        }

        private void AddByte(byte x)
        {
            Prep(1, 0);
            _bb.PutByte(--_space, x);
        }

        private void AddSbyte(sbyte x)
        {
            Prep(1, 0);
            _bb.PutSbyte(--_space, x);
        }

        private void AddShort(short x)
        {
            Prep(2, 0);
            _space -= 2;
            _bb.PutShort(_space, x);
        }

        private void AddInt(int x)
        {
            Prep(4, 0);
            _space -= 4;
            _bb.PutInt(_space, x);
        }

        private void AddFloat(float x)
        {
            Prep(4, 0);
            _space -= 4;
            _bb.PutFloat(_space, x);
        }

        /// <summary>
        /// Writes a uoffset to something already written, relative to where it is stored.
        /// </summary>
        public void AddOffset(int off)
        {
            Prep(4, 0);
            if (off > Offset)
            {
                throw new ArgumentException("offset points past the data written");
            }
            off = Offset - off + 4;
            _space -= 4;
            _bb.PutInt(_space, off);
        }

        // Table fields: a value equal to its default is not stored.

        public void AddSbyte(int o, sbyte x, int d)
        {
            if (x != d)
            {
                AddSbyte(x);
                Slot(o);
            }
        }

        public void AddInt(int o, int x, int d)
        {
            if (x != d)
            {
                AddInt(x);
                Slot(o);
            }
        }

        public void AddFloat(int o, float x, double d)
        {
            if (x != d)
            {
                AddFloat(x);
                Slot(o);
            }
        }

        public void AddOffset(int o, int x, int d)
        {
            if (x != d)
            {
                AddOffset(x);
                Slot(o);
            }
        }

        public void StartVector(int elemSize, int count, int alignment)
        {
            NotNested();
            _vectorNumElems = count;
            Prep(4, elemSize * count);
            Prep(alignment, elemSize * count);
            _nested = true;
        }

        public VectorOffset EndVector()
        {
            if (!_nested)
            {
                throw new InvalidOperationException("EndVector without StartVector");
            }
            _nested = false;
            AddInt(_vectorNumElems);
            return new VectorOffset(Offset);
        }

        /// <summary>
        /// Writes a string as a length, its UTF-8 bytes and a closing 0 byte.
        /// </summary>
        public StringOffset CreateString(string s)
        {
            NotNested();
            byte[] utf8 = Encoding.UTF8.GetBytes(s);
            AddByte(0);
            StartVector(1, utf8.Length, 1);
            _space -= utf8.Length;
            Buffer.BlockCopy(utf8, 0, _bb.Data, _space, utf8.Length);
            return new StringOffset(EndVector().Value);
        }

        public void StartObject(int numfields)
        {
            NotNested();
            _vtable = new int[numfields];
            _objectStart = Offset;
            _nested = true;
        }

        /// <summary>
        /// Closes the open table: writes its vtable (or points at an equal one written before)
        /// and returns the table's offset.
        /// </summary>
        public int EndObject()
        {
            if (_vtable == null || !_nested)
            {
                throw new InvalidOperationException("EndObject without StartObject");
            }
            AddInt(0);
            int vtableloc = Offset;

            int used = _vtable.Length;
            while (used > 0 && _vtable[used - 1] == 0)
            {
                used--;
            }
            short[] entries = new short[used + 2];
            entries[0] = (short)((used + 2) * 2);
            entries[1] = (short)(vtableloc - _objectStart);
            for (int i = 0; i < used; i++)
            {
                entries[i + 2] = (short)(_vtable[i] != 0 ? vtableloc - _vtable[i] : 0);
            }

            int existing = 0;
            foreach (int vt in _vtables)
            {
                if (SameVtable(_bb.Length - vt, entries))
                {
                    existing = vt;
                    break;
                }
            }

            if (existing != 0)
            {
                // The table's soffset points forward to the shared vtable.
                _bb.PutInt(_bb.Length - vtableloc, existing - vtableloc);
            }
            else
            {
                for (int i = entries.Length - 1; i >= 0; i--)
                {
                    AddShort(entries[i]);
                }
                _vtables.Add(Offset);
                _bb.PutInt(_bb.Length - vtableloc, Offset - vtableloc);
            }

            _vtable = null;
            _nested = false;
            return vtableloc;
        }

        /// <summary>
        /// Writes the root offset, followed in the buffer by the 4-byte file identifier; the
        /// finished bytes are SizedByteArray().
        /// </summary>
        public void Finish(int rootTable, string fileIdentifier)
        {
            if (fileIdentifier == null || fileIdentifier.Length != 4)
            {
                throw new ArgumentException("file identifier must be 4 characters");
            }
            Prep(_minAlign, 8);
            for (int i = 3; i >= 0; i--)
            {
                AddByte((byte)fileIdentifier[i]);
            }
            Finish(rootTable);
        }

        private void Finish(int rootTable)
        {
            Prep(_minAlign, 4);
            AddOffset(rootTable);
            _bb.Position = _space;
        }

        private void Slot(int voffset)
        {
            _vtable[voffset] = Offset;
        }

        private void NotNested()
        {
            if (_nested)
            {
                throw new InvalidOperationException("an object or vector is still open");
            }
        }

        private bool SameVtable(int pos, short[] entries)
        {
            if (_bb.GetShort(pos) != entries[0])
            {
                return false;
            }
            for (int i = 1; i < entries.Length; i++)
            {
                if (_bb.GetShort(pos + i * 2) != entries[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
