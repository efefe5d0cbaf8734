/*
 * Encodes each byte written through it as two ASCII hex digits, high nibble first, and decodes
 * such digit pairs back into bytes on read. The wrapped stream therefore holds twice as many bytes
 * as the caller sees. Write and Read must agree on digit order and on uppercase 'A'–'F' for values
 * 10 to 15.
 */
using System.IO;

namespace StreamExtensions
{
    public class ASCIIStream : StreamDecorator
    {
        public ASCIIStream(Stream stream) : base(stream)
        {
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Reads two source bytes per output byte; a partial read that ends inside a pair
            // reads on for its second digit.
            int digitCount = count * 2;
            byte[] digits = new byte[digitCount];
            int digitsRead = base.Read(digits, 0, digitCount);
            if (digitsRead % 2 == 1) digitsRead += base.Read(digits, digitsRead, 1);
            int i = 0;
            while (i < digitsRead)
            {
                // Each pass consumes two digits and yields one byte, so reading "3C" gives 0x3C.
                buffer[offset++] = ConvertByteBack(digits[i++], digits[i++]);
            }
            return digitsRead / 2;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            int digitCount = count * 2;
            byte[] digits = new byte[digitCount];
            int i = 0;
            while (i < digitCount)
            {
                byte b = buffer[offset++];
                digits[i++] = ConvertByteAlto(b);
                digits[i++] = ConvertByteBaixo(b);
            }
            base.Write(digits, 0, digitCount);
        }

        private byte ConvertByteAlto(byte b)
        {
            // Shifts the high nibble down and reuses the low-nibble conversion, so 0x3C gives '3'.
            return ConvertByteBaixo(b >> 4);
        }

        private byte ConvertByteBaixo(int b)
        {
            int nibble = b & 15;
            if (nibble <= 9)
            {
                return (byte)(nibble + 48);
            }
            // Values 10 to 15 map to 'A' (65) through 'F' (70), since 10 + 55 = 65.
            return (byte)(nibble + 55);
        }

        /// <summary>
        /// The high digit comes first, matching the order Write emits.
        /// </summary>
        private byte ConvertByteBack(byte alto, byte baixo)
        {
            return (byte)(ConvertByteBack(alto) << 4 | ConvertByteBack(baixo));
        }

        private int ConvertByteBack(byte b)
        {
            // Bytes up to '9' (57) are decimal digits and anything above is taken as 'A'–'F', so
            // 'C' (67) gives 12.
            if (b <= 57)
            {
                return b - 48;
            }
            return b - 55;
        }
    }
}
