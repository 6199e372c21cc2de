// Stand-in for FlatBuffers' ByteBuffer (the older class-based C# runtime): a byte array read and
// written little endian, with the Position where the finished buffer's data starts.
using System;
using System.Buffers.Binary;

namespace FlatBuffers
{
    public class ByteBuffer
    {
        private byte[] _buffer;
        private int _pos;

        public ByteBuffer(byte[] buffer)
        {
            _buffer = buffer;
        }

        public int Position
        {
            get { return _pos; }
            internal set { _pos = value; }
        }

        public int Length
        {
            get { return _buffer.Length; }
        }

        internal byte[] Data
        {
            get { return _buffer; }
        }

        /// <summary>
        /// The bytes from Position to the end: what a finished builder holds.
        /// </summary>
        internal byte[] ToSizedArray()
        {
            byte[] result = new byte[_buffer.Length - _pos];
            Buffer.BlockCopy(_buffer, _pos, result, 0, result.Length);
            return result;
        }

        public byte Get(int index)
        {
            return _buffer[index];
        }

        public sbyte GetSbyte(int index)
        {
            return (sbyte)_buffer[index];
        }

        public short GetShort(int index)
        {
            return BinaryPrimitives.ReadInt16LittleEndian(_buffer.AsSpan(index));
        }

        public int GetInt(int index)
        {
            return BinaryPrimitives.ReadInt32LittleEndian(_buffer.AsSpan(index));
        }

        public float GetFloat(int index)
        {
            return BinaryPrimitives.ReadSingleLittleEndian(_buffer.AsSpan(index));
        }

        internal void PutByte(int index, byte value)
        {
            _buffer[index] = value;
        }

        internal void PutSbyte(int index, sbyte value)
        {
            _buffer[index] = (byte)value;
        }

        internal void PutShort(int index, short value)
        {
            BinaryPrimitives.WriteInt16LittleEndian(_buffer.AsSpan(index), value);
        }

        internal void PutInt(int index, int value)
        {
            BinaryPrimitives.WriteInt32LittleEndian(_buffer.AsSpan(index), value);
        }

        internal void PutFloat(int index, float value)
        {
            BinaryPrimitives.WriteSingleLittleEndian(_buffer.AsSpan(index), value);
        }

        /// <summary>
        /// Doubles the array, keeping the written data at its end (builders write back to front).
        /// </summary>
        internal void GrowFront(int newSize)
        {
            byte[] bigger = new byte[newSize];
            Buffer.BlockCopy(_buffer, 0, bigger, newSize - _buffer.Length, _buffer.Length);
            _buffer = bigger;
        }
    }
}
