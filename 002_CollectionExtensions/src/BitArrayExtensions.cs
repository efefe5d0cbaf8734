/*
 * Reads bits out of a BitArray as unsigned little-endian numbers. GetByte packs up to eight bits
 * from index onward, with the lowest index as the least significant bit, and GetUInt builds four
 * such bytes 8 bits apart and joins them with BitConverter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace CollectionExtensions
{
    public static class BitArrayExtensions
    {
        public static byte GetByte(this BitArray collection, int index)
        {
            byte ret = 0;
            // Bits past the end count as 0, so with Count 10 and index 8 only bits 8 and 9 are
            // read.
            for (int i = index; i < Math.Min(index + 8, collection.Count); i++)
                if (collection[i])
                    ret |= (byte)(1 << (i - index));
            return ret;
        }

        public static uint GetUInt(this BitArray collection, int index)
        {
            byte[] bytes = new byte[4];
            for (int i = 0; i < 4; index+=8, i++)
                bytes[i] = collection.GetByte(index);
            return BitConverter.ToUInt32(bytes, 0);
        }
    }
}
