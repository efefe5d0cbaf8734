/*
 * Extends ExtendedBinaryReader so that each read given a key records the offset at which that
 * value began, keyed by name or by name plus element index. Offsets come from a private counter
 * that starts at 0 and is advanced only by keyed reads and SkipBytes. Reads without a key do not
 * move it, so it need not match the stream's Position. Reset clears the table and the counter, and
 * GetAddress looks up an offset by the same path CreatePath builds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace StreamExtensions
{
    public class TrackAddressBinaryReader : ExtendedBinaryReader
    {
        /// <summary>
        /// Running byte offset used for recorded addresses, kept separate from the stream position.
        /// </summary>
        private long _position;
        /// <summary>
        /// Maps each path from CreatePath to its recorded offset; Reset is the only thing that
        /// empties it.
        /// </summary>
        private readonly Dictionary<string, long> _adresses = new Dictionary<string, long>();

        public TrackAddressBinaryReader(Stream input) : base(input)
        {
        }

        public TrackAddressBinaryReader(Stream input, Encoding encoding) : base(input, encoding)
        {
        }

        public TrackAddressBinaryReader(Stream input, Encoding encoding, bool leaveOpen) : base(input, encoding,
            leaveOpen)
        {
        }

        public override void SkipBytes(int count)
        {
            var bytes = ReadBytes(count);
            // Advances by the bytes actually skipped: size 1 times bytes.Length.
            IncPosition(1, bytes.Length);
        }

        public int[] ReadInt32s(int count, string key)
        {
            var result = base.ReadInt32s(count);
            // Records one address per element, four bytes apart.
            AddArrayAddresses(result, 4, key);
            return result;
        }

        public uint[] ReadUInt32s(int count, string key)
        {
            var result = base.ReadUInt32s(count);
            AddArrayAddresses(result, 4, key);
            return result;
        }

        public sbyte[] ReadSBytes(int count, string key)
        {
            var result = base.ReadSBytes(count);
            AddArrayAddresses(result, 1, key);
            return result;
        }

        public sbyte[,] ReadSBytes(int rowCount, int columnCount, string key)
        {
            var result = base.ReadSBytes(rowCount, columnCount);
            AddArrayAddresses(result, 1, key);
            return result;
        }

        public short[] ReadShorts(int count, string key)
        {
            var result = base.ReadShorts(count);
            AddArrayAddresses(result, 2, key);
            return result;
        }

        public short[,] ReadShorts(int rowCount, int columnCount, string key)
        {
            var result = base.ReadShorts(rowCount, columnCount);
            AddArrayAddresses(result, 2, key);
            return result;
        }

        public short[,,] ReadShorts(int surfaceCount, int rowCount, int columnCount, string key)
        {
            var result = base.ReadShorts(surfaceCount, rowCount, columnCount);
            AddArrayAddresses(result, 2, key);
            return result;
        }

        public ushort[] ReadUshorts(int count, string key)
        {
            var result = base.ReadUshorts(count);
            AddArrayAddresses(result, 2, key);
            return result;
        }

        public ushort[,] ReadUshorts(int rowCount, int columnCount, string key)
        {
            var result = base.ReadUshorts(rowCount, columnCount);
            AddArrayAddresses(result, 2, key);
            return result;
        }

        public ushort[,,] ReadUshorts(int surfaceCount, int rowCount, int columnCount, string key)
        {
            var result = base.ReadUshorts(surfaceCount, rowCount, columnCount);
            AddArrayAddresses(result, 2, key);
            return result;
        }

        public byte[] ReadBytes(int count, string key)
        {
            var result = base.ReadBytes(count);
            AddArrayAddresses(result, sizeof(byte), key);
            return result;
        }

        public byte[,] ReadBytes(int rowCount, int columnCount, string key)
        {
            var result = base.ReadBytes(rowCount, columnCount);
            AddArrayAddresses(result, 1, key);
            return result;
        }

        public string ReadString(int count, string key)
        {
            var raw = base.ReadBytes(count);
            // The counter advances by the requested count, while decoding uses the bytes actually
            // returned.
            AddAddress(count, key);
            return ReaderEncoding.GetString(raw);
        }

        public byte[] ReadToEnd(string key)
        {
            var result = base.ReadToEnd();
            // Each byte gets its own entry: key[0], key[1] and so on.
            AddArrayAddresses(result, sizeof(byte), key);
            return result;
        }

        public byte ReadByte(string key)
        {
            var result = base.ReadByte();
            AddAddress(1, key);
            return result;
        }

        public sbyte ReadSByte(string key)
        {
            var result = base.ReadSByte();
            AddAddress(1, key);
            return result;
        }

        public short ReadInt16(string key)
        {
            var result = base.ReadInt16();
            AddAddress(sizeof(short), key);
            return result;
        }

        public int ReadInt32(string key)
        {
            var result = base.ReadInt32();
            AddAddress(sizeof(int), key);
            return result;
        }

        public long ReadInt64(string key)
        {
            var result = base.ReadInt64();
            AddAddress(sizeof(long), key);
            return result;
        }

        public ushort ReadUInt16(string key)
        {
            var result = base.ReadUInt16();
            AddAddress(sizeof(ushort), key);
            return result;
        }

        public uint ReadUInt32(string key)
        {
            var result = base.ReadUInt32();
            AddAddress(sizeof(uint), key);
            return result;
        }

        public ulong ReadUInt64(string key)
        {
            var result = base.ReadUInt64();
            AddAddress(sizeof(ulong), key);
            return result;
        }

        public float ReadSingle(string key)
        {
            // ReadSingle and ReadBoolean are not overridden in the base reader, so Endian does not
            // affect these values.
            var result = ReadSingle();
            AddAddress(sizeof(float), key);
            return result;
        }

        public bool ReadBoolean(string key)
        {
            var result = ReadBoolean();
            AddAddress(sizeof(bool), key);
            return result;
        }

        public void Reset()
        {
            _adresses.Clear();
            // Clearing both lets the reader be reused from a fresh origin without old keys.
            _position = 0;
        }

        public long GetAddress(string key, params int[] indexes)
        {
            // The path must match one recorded earlier, for example GetAddress("m", 1, 2) for
            // element [1, 2]; an unknown path throws KeyNotFoundException from the dictionary.
            return _adresses[CreatePath(key, indexes)];
        }

        public int GetNumAddressEntries()
        {
            return _adresses.Count;
        }

        public static string CreatePath(string key, params int[] indexes)
        {
            var path = key;
            // CreatePath("m", 1, 2) gives "m[1, 2]"; with no indexes the key is used as it is.
            if (indexes != null && indexes.Length > 0)
                path += "[" + string.Join(", ", indexes) + "]";

            return path;
        }

        private void AddArrayAddresses(Array array, int elementSize, string key)
        {
            // An empty array records nothing and leaves the counter where it was.
            if (array.Length == 0)
                return;

            var rank = array.Rank;
            var sizes = Enumerable.Range(0, rank).Select(array.GetLength).ToArray();
            var index = new int[rank];

            var lastIndex = rank - 1;
            // Walks every index in row-major order. A 2×3 short array read at offset 10 records
            // m[0, 0] = 10 and m[0, 1] = 12, up to m[1, 2] = 20, leaving the counter at 22.
            do
            {
                AddAddress(elementSize, key, index);
            } while (IncIndex(index, sizes, lastIndex));
        }

        private bool IncIndex(int[] index, int[] sizes, int lastIndex)
        {
            // Carries like an odometer: trailing dimensions at their last value reset to 0, and
            // the next one to the left is incremented. With sizes {2, 3}, {0, 2} becomes {1, 0},
            // while {1, 2} makes index[0] equal 2 and returns false, ending the walk.
            while (lastIndex > 0 && index[lastIndex] == sizes[lastIndex] - 1)
                index[lastIndex--] = 0;

            index[lastIndex]++;
            return index[0] < sizes[0];
        }

        protected void AddAddress(int size, string key, params int[] indexes)
        {
            // A repeated path overwrites the earlier address, so the latest read wins.
            _adresses[CreatePath(key, indexes)] = _position;
            IncPosition(size);
        }

        protected void IncPosition(int size, params int[] counts)
        {
            // The counts multiply into the step; with none given, the step is just size.
            var multiplos = 1;
            if (counts != null)
                foreach (var count in counts)
                    multiplos *= count;

            _position += size * multiplos;
        }
    }
}
