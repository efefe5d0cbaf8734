/*
 * Extends BinaryReader with a selectable byte order for 16-, 32- and 64-bit integer reads. It also
 * adds readers for arrays and row-major matrices, null-terminated and fixed-length strings,
 * whole-stream reads and a few async variants. Each constructor sets Endian to the machine's
 * order, so scalar reads behave like the base reader until Endian is changed. The scalar overrides
 * use the base path only when both the machine and Endian are little-endian; otherwise they read
 * the raw bytes, reverse them and convert with BitConverter. The array readers decode with
 * BitConverter directly, in machine byte order, without consulting Endian.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace StreamExtensions
{
    public class ExtendedBinaryReader : BinaryReader
    {
        private Encoding _encoding;

        /// <summary>
        /// Returns Encoding.Default when no encoding has been stored; the string helpers decode
        /// with it.
        /// </summary>
        protected Encoding ReaderEncoding
        {
            get => _encoding ?? Encoding.Default;
            private set => _encoding = value;
        }

        public ExtendedBinaryReader(Stream input) : base(input)
        {
            // The single-argument constructor uses UTF-8 for its own string helpers, as the base
            // reader and the writer do.
            ReaderEncoding = Encoding.UTF8;
            ToDefaultEndian();
        }

        public ExtendedBinaryReader(Stream input, Encoding encoding) : base(input, encoding)
        {
            ReaderEncoding = encoding;
            ToDefaultEndian();
        }

        public ExtendedBinaryReader(Stream input, Encoding encoding, bool leaveOpen) : base(input, encoding, leaveOpen)
        {
            ReaderEncoding = encoding;
            ToDefaultEndian();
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

        /// <summary>
        /// Values are taken four bytes each through BitConverter in machine byte order; Endian is
        /// not consulted.
        /// </summary>
        public virtual int[] ReadInt32s(int count)
        {
            var size = count * 4;
            var raw = ReadBytes(size);

            var j = 0;
            var result = new int[count];
            for (var i = 0; i < size; i += 4)
                result[j++] = BitConverter.ToInt32(raw, i);

            return result;
        }

        public virtual uint[] ReadUInt32s(int count)
        {
            var size = count * 4;
            var raw = ReadBytes(size);

            var j = 0;
            var result = new uint[count];
            for (var i = 0; i < size; i += 4)
                result[j++] = BitConverter.ToUInt32(raw, i);

            return result;
        }

        public virtual string ReadCString()
        {
            var str = string.Empty;
            // Stops at the first zero byte, which is consumed but not appended. Each other byte
            // becomes one char by its numeric value, without using ReaderEncoding.
            for (var value = ReadByte(); value > 0; value = ReadByte())
            {
                str += ((char) value);
            }

            return str;
        }

        public virtual sbyte[] ReadSBytes(int count)
        {
            // ReadBytes can return fewer bytes at end of stream, so the result length follows the
            // bytes actually read.
            var bytes = ReadBytes(count);
            var length = bytes.Length;
            var data = new sbyte[length];
            for (var i = 0; i < length; i++)
                data[i] = (sbyte) bytes[i];

            return data;
        }

        public virtual sbyte[,] ReadSBytes(int rowCount, int columnCount)
        {
            var bytes = ReadBytes(rowCount * columnCount);
            var length = bytes.Length;
            var data = new sbyte[rowCount, columnCount];
            // Fills row by row; the j < length guard leaves cells past a short read at zero.
            for (int i = 0, j = 0; i < rowCount; i++)
                for (var k = 0; k < columnCount && j < length; k++, j++)
                    data[i, k] = (sbyte) bytes[j];

            return data;
        }

        public virtual short[] ReadShorts(int count)
        {
            var size = count * 2;
            var raw = ReadBytes(size);
            var length = raw.Length;
            // An odd byte count adds one slot. Five bytes give three shorts: the first two come
            // from bytes 0–1 and 2–3, and the third holds byte 4 alone as its value.
            var result = new short[length / 2 + (length % 2 == 1 ? 1 : 0)];
            var j = 0;
            var i = 0;
            for (; i + 1 < length; i += 2)
                result[j++] = BitConverter.ToInt16(raw, i);

            if (i < length)
                result[j] = raw[i];

            return result;
        }

        public virtual short[,] ReadShorts(int rowCount, int columnCount)
        {
            var size = rowCount * columnCount * 2;
            var raw = ReadBytes(size);
            var j = 0;
            var data = new short[rowCount, columnCount];
            // Cells are filled row by row until fewer than two bytes remain; later cells stay
            // zero.
            for (var i = 0; i < rowCount; i++)
                for (var k = 0; k < columnCount && j + 1 < raw.Length; k++, j += 2)
                    data[i, k] = BitConverter.ToInt16(raw, j);
            return data;
        }

        public virtual short[,,] ReadShorts(int surfaceCount, int rowCount, int columnCount)
        {
            var size = surfaceCount * rowCount * columnCount * 2;
            var raw = ReadBytes(size);

            // Starts at -2 so the pre-increment inside the loop yields offset 0 for the first
            // element, then 2, 4 and so on.
            var j = -2;
            var data = new short[surfaceCount, rowCount, columnCount];
            for (var i = 0; i < surfaceCount; i++)
                for (var k = 0; k < rowCount; k++)
                    for (var l = 0; l < columnCount; l++)
                        data[i, k, l] = BitConverter.ToInt16(raw, j += 2);
            return data;
        }

        public virtual ushort[] ReadUshorts(int count)
        {
            var size = count * 2;
            var raw = ReadBytes(size);
            var length = raw.Length;
            // Same odd-length rule as ReadShorts: a trailing lone byte becomes the last element's
            // value.
            var result = new ushort[length / 2 + (length % 2 == 1 ? 1 : 0)];
            var j = 0;
            var i = 0;
            for (; i + 1 < length; i += 2)
                result[j++] = BitConverter.ToUInt16(raw, i);

            if (i < length)
                result[j] = raw[i];

            return result;
        }

        public virtual ushort[,] ReadUshorts(int rowCount, int columnCount)
        {
            var size = rowCount * columnCount * 2;
            var raw = ReadBytes(size);
            // Starts at -2 so the first pre-increment reads from offset 0.
            var j = -2;
            var data = new ushort[rowCount, columnCount];
            for (var i = 0; i < rowCount; i++)
                for (var k = 0; k < columnCount; k++)
                    data[i, k] = BitConverter.ToUInt16(raw, j += 2);

            return data;
        }

        public virtual ushort[,,] ReadUshorts(int surfaceCount, int rowCount, int columnCount)
        {
            var size = surfaceCount * rowCount * columnCount * 2;
            var raw = ReadBytes(size);

            var j = -2;
            var data = new ushort[surfaceCount, rowCount, columnCount];
            for (var i = 0; i < surfaceCount; i++)
                for (var k = 0; k < rowCount; k++)
                    for (var l = 0; l < columnCount; l++)
                        data[i, k, l] = BitConverter.ToUInt16(raw, j += 2);

            return data;
        }

        public virtual byte[,] ReadBytes(int rowCount, int columnCount)
        {
            var count = rowCount * columnCount;
            // Bytes fill the matrix row-major, so with 2 rows and 3 columns raw[3] lands in
            // data[1, 0].
            var raw = ReadBytes(count);
            var j = 0;
            var data = new byte[rowCount, columnCount];
            for (var i = 0; i < rowCount; i++)
                for (var k = 0; k < columnCount; k++)
                    data[i, k] = raw[j++];

            return data;
        }

        public virtual string ReadString(int count)
        {
            var bytes = ReadBytes(count);

            // Decodes only the bytes actually returned, using ReaderEncoding.
            return ReaderEncoding.GetString(bytes);
        }

        public virtual byte[] ReadToEnd()
        {
            using (var ms = new MemoryStream())
            {
                var buffer = new byte[4096];
                // Starts at 1 so the loop runs at least once; it ends when a read returns 0.
                int count = 1;
                // Reads raw bytes in 4096-byte chunks until the stream reports none left; a
                // TimeoutException is taken as end of data.
                while (count > 0)
                {
                    try
                    {
                        count = Read(buffer, 0, buffer.Length);
                    }
                    catch (TimeoutException)
                    {
                        count = 0;
                    }

                    // Writing zero bytes on the final pass leaves the collected data unchanged.
                    ms.Write(buffer, 0, count);
                }

                return ms.ToArray();
            }
        }

        /// <summary>
        /// Reads and discards the bytes; it is virtual so a derived reader can account for the
        /// skipped bytes.
        /// </summary>
        public virtual void SkipBytes(int count)
        {
            ReadBytes(count);
        }

        public override short ReadInt16()
        {
            // Native little-endian order needs no swap, so the base reader is used.
            if (IsDefaultConversion())
                return base.ReadInt16();

            // Reading bytes 12 34 as big-endian on a little-endian machine reverses them to 34 12,
            // which BitConverter turns into 0x1234.
            return BitConverter.ToInt16(GetReversedBuffer(2), 0);
        }

        public override int ReadInt32()
        {
            if (IsDefaultConversion())
                return base.ReadInt32();

            return BitConverter.ToInt32(GetReversedBuffer(4), 0);
        }

        public override long ReadInt64()
        {
            if (IsDefaultConversion())
                return base.ReadInt64();

            return BitConverter.ToInt64(GetReversedBuffer(8), 0);
        }

        public override ushort ReadUInt16()
        {
            if (IsDefaultConversion())
                return base.ReadUInt16();

            return BitConverter.ToUInt16(GetReversedBuffer(2), 0);
        }

        public override uint ReadUInt32()
        {
            if (IsDefaultConversion())
                return base.ReadUInt32();

            return BitConverter.ToUInt32(GetReversedBuffer(4), 0);
        }

        public override ulong ReadUInt64()
        {
            if (IsDefaultConversion())
                return base.ReadUInt64();

            return BitConverter.ToUInt64(GetReversedBuffer(8), 0);
        }

        public virtual async Task<string> ReadStringAsync(int count)
        {
            var bytes = new byte[count];
            // Reads straight from BaseStream in one call, which may return fewer than count bytes;
            // only those bytes are decoded.
            var bytesRead = await BaseStream.ReadAsync(bytes, 0, count);
            return ReaderEncoding.GetString(bytes, 0, bytesRead);
        }

        public virtual async Task<ushort> ReadUInt16Async()
        {
            var bytes = new byte[2];
            var numRead = await BaseStream.ReadAsync(bytes, 0, 2);
            // A read that returned one byte gets one more try for the second.
            if (numRead == 1)
                numRead += await BaseStream.ReadAsync(bytes, 1, 1);
            // No bytes gives 0, and a single byte is returned as the value itself, without
            // byte-order handling.
            if (numRead == 0)
                return 0;

            if (numRead == 1)
                return bytes[0];

            // Reverses under the same condition as GetReversedBuffer's callers, so the async path
            // follows Endian like ReadUInt16.
            if (!IsDefaultConversion())
                Array.Reverse(bytes);

            return BitConverter.ToUInt16(bytes, 0);
        }

        public virtual async Task<byte[]> ReadToEndAsync()
        {
            using (var ms = new MemoryStream())
            {
                var buffer = new byte[4096];
                int count = 1;
                while (count > 0)
                {
                    try
                    {
                        // Same chunked loop as ReadToEnd, but through BaseStream.ReadAsync.
                        count = await BaseStream.ReadAsync(buffer, 0, buffer.Length);
                    }
                    catch (TimeoutException)
                    {
                        count = 0;
                    }

                    await ms.WriteAsync(buffer, 0, count);
                }

                return ms.ToArray();
            }
        }

        protected bool IsDefaultConversion()
        {
            // True only when the machine is little-endian and Endian is LittleEndian; every other
            // combination takes the reversing path.
            return BitConverter.IsLittleEndian && Endian == Endian.LittleEndian;
        }

        protected byte[] GetReversedBuffer(int size)
        {
            var raw = ReadBytes(size);
            // A short read at end of stream is replaced by a zero-filled buffer, so the value read
            // is 0 rather than an exception.
            if (raw.Length < size)
                raw = new byte[size];

            Array.Reverse(raw);
            return raw;
        }
    }
}
