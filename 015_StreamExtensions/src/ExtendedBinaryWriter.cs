/*
 * Extends BinaryWriter with the same Endian setting as the reader. Each constructor starts from
 * the machine's order. The 16-, 32- and 64-bit integer writes go to the base writer only when the
 * machine and Endian are both little-endian; otherwise they reverse BitConverter's bytes first.
 * The array and matrix overloads send every element through those scalar writes in row-major
 * order, matching how the reader fills its matrices. String writes emit the encoded bytes with no
 * length prefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace StreamExtensions
{
    public class ExtendedBinaryWriter : BinaryWriter
    {
        private Encoding _encoding;

        /// <summary>
        /// Uses BinaryWriter's parameterless constructor and stores no encoding, so WriterEncoding
        /// falls back to Encoding.Default.
        /// </summary>
        public ExtendedBinaryWriter()
        {
            ToDefaultEndian();
        }

        public ExtendedBinaryWriter(Stream output) : base(output)
        {
            ToDefaultEndian();
            // UTF-8 matches the base writer's default encoding for this constructor.
            WriterEncoding = Encoding.UTF8;
        }

        public ExtendedBinaryWriter(Stream output, Encoding encoding) : base(output, encoding)
        {
            WriterEncoding = encoding;
            ToDefaultEndian();
        }

        public ExtendedBinaryWriter(Stream output, Encoding encoding, bool leaveOpen) : base(output, encoding, leaveOpen)
        {
            WriterEncoding = encoding;
            ToDefaultEndian();
        }

        protected Encoding WriterEncoding
        {
            get => _encoding ?? Encoding.Default;
            private set => _encoding = value;
        }

        public Endian Endian { get; set; }

        public void ToDefaultEndian()
        {
            Endian = BitConverter.IsLittleEndian ? Endian.LittleEndian : Endian.BigEndian;
        }

        public void InvertEndian()
        {
            Endian = Endian == Endian.LittleEndian ? Endian.BigEndian : Endian.LittleEndian;
        }

        public virtual void WriteString(string str)
        {
            var buffer = WriterEncoding.GetBytes(str);
            // Only the encoded bytes are written, unlike BinaryWriter.Write(string), which
            // prefixes a length. A reader needs the byte count from elsewhere, as ReadString(int)
            // expects.
            Write(buffer);
        }

        /// <summary>
        /// Each element goes through the overridden Write(short), so Endian applies to every value.
        /// </summary>
        public virtual void Write(short[] values)
        {
            foreach (var value in values)
                Write(value);
        }

        public virtual void Write(short[,] values)
        {
            // Row-major order: all of row 0, then row 1, which is the order the reader's matrix
            // methods fill in.
            for (var i = 0; i < values.GetLength(0); i++)
            for (var j = 0; j < values.GetLength(1); j++)
                Write(values[i, j]);
        }

        public virtual void Write(short[,,] values)
        {
            for (var i = 0; i < values.GetLength(0); i++)
            for (var j = 0; j < values.GetLength(1); j++)
            for (var k = 0; k < values.GetLength(2); k++)
                Write(values[i, j, k]);
        }

        public virtual void Write(ushort[] values)
        {
            foreach (var value in values)
                Write(value);
        }

        public virtual void Write(ushort[,] values)
        {
            for (var i = 0; i < values.GetLength(0); i++)
            for (var j = 0; j < values.GetLength(1); j++)
                Write(values[i, j]);
        }

        public virtual void Write(ushort[,,] values)
        {
            for (var i = 0; i < values.GetLength(0); i++)
            for (var j = 0; j < values.GetLength(1); j++)
            for (var k = 0; k < values.GetLength(2); k++)
                Write(values[i, j, k]);
        }

        public virtual void Write(uint[] values)
        {
            foreach (var value in values)
                Write(value);
        }

        /// <summary>
        /// An int[] argument binds here, so integer arrays also pass through the Endian-aware
        /// Write(int).
        /// </summary>
        public virtual void Write(IEnumerable<int> values)
        {
            foreach (var value in values)
                Write(value);
        }

        public override void Write(short value)
        {
            if (IsDefaultConversion())
            {
                base.Write(value);
                return;
            }

            // Writing 0x1234 as big-endian on a little-endian machine: GetBytes gives 34 12, which
            // is reversed to 12 34.
            WriteReversedBuffer(BitConverter.GetBytes(value));
        }

        public override void Write(int value)
        {
            if (IsDefaultConversion())
            {
                base.Write(value);
                return;
            }

            WriteReversedBuffer(BitConverter.GetBytes(value));
        }

        public override void Write(long value)
        {
            if (IsDefaultConversion())
            {
                base.Write(value);
                return;
            }

            WriteReversedBuffer(BitConverter.GetBytes(value));
        }

        public override void Write(ushort value)
        {
            if (IsDefaultConversion())
            {
                base.Write(value);
                return;
            }

            WriteReversedBuffer(BitConverter.GetBytes(value));
        }

        public override void Write(uint value)
        {
            if (IsDefaultConversion())
            {
                base.Write(value);
                return;
            }

            WriteReversedBuffer(BitConverter.GetBytes(value));
        }

        public override void Write(ulong value)
        {
            if (IsDefaultConversion())
            {
                base.Write(value);
                return;
            }

            WriteReversedBuffer(BitConverter.GetBytes(value));
        }

        public virtual async Task WriteStringAsync(string str)
        {
            var buffer = WriterEncoding.GetBytes(str);
            await BaseStream.WriteAsync(buffer, 0, buffer.Length);
        }

        private bool IsDefaultConversion()
        {
            // Same rule as the reader: true only when the machine and Endian are both
            // little-endian.
            return BitConverter.IsLittleEndian && Endian == Endian.LittleEndian;
        }

        private void WriteReversedBuffer(byte[] buffer)
        {
            // Reverses in place, then writes through the byte-array overload, which applies no
            // further conversion.
            Array.Reverse(buffer);
            Write(buffer);
        }
    }

    /// <summary>
    /// Byte order selected for multi-byte integer reads and writes.
    /// </summary>
    public enum Endian
    {
        LittleEndian,
        BigEndian
    }
}
