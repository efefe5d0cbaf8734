using System.IO;

namespace StreamExtensions
{
    /// <summary>
    /// Each byte travels as two ASCII hex digit characters, high nibble first, so the wrapped
    /// stream carries twice the bytes the caller sees.
    /// </summary>
    public class ASCIIStream : StreamDecorator
    {
        public ASCIIStream(Stream stream) : base(stream)
        {
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Reads two source bytes per output byte; a partial read that ends inside a pair
            // reads on for its second digit.
            int num = count * 2;
            byte[] srcArray = new byte[num];
            int num2 = base.Read(srcArray, 0, num);
            if (num2 % 2 == 1) num2 += base.Read(srcArray, num2, 1);
            int num3 = 0;
            while (num3 < num2)
            {
                buffer[offset++] = ConvertByteBack(srcArray[num3++], srcArray[num3++]);
            }
            // Reports decoded bytes, half of what the wrapped stream returned.
            return num2 / 2;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            int num = count * 2;
            byte[] array = new byte[num];
            int i = 0;
            while (i < num)
            {
                byte b = buffer[offset++];
                array[i++] = ConvertByteAlto(b);
                array[i++] = ConvertByteBaixo(b);
            }
            base.Write(array, 0, num);
        }

        /// <summary>
        /// Example: 0xA7 gives high digit 'A' (10 + 55 = 65) and low digit '7' (7 + 48 = 55).
        /// </summary>
        private byte ConvertByteAlto(byte b)
        {
            return ConvertByteBaixo(b >> 4);
        }

        private byte ConvertByteBaixo(int b)
        {
            // Only the low four bits are used, so any int input maps to one of '0'-'9' or 'A'-'F'.
            int num = b & 15;
            if (num <= 9)
            {
                return (byte)(num + 48);
            }
            return (byte)(num + 55);
        }

        /// <summary>
        /// The first argument is the high digit, despite its name, matching the order Write emits.
        /// </summary>
        private byte ConvertByteBack(byte baixo, byte alto)
        {
            return (byte)(ConvertByteBack(baixo) << 4 | ConvertByteBack(alto));
        }

        private int ConvertByteBack(byte b)
        {
            // Digits '0'-'9' are 48-57; anything above is treated as uppercase 'A'-'F', so
            // lowercase hex digits decode to wrong values.
            if (b <= 57)
            {
                return b - 48;
            }
            return b - 55;
        }
    }
}
