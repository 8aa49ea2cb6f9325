/*
 * Encodes and decodes strings of decimal digits one symbol at a time through a fixed digit table.
 * Each symbol's table index depends on a running shift, so the same digit encodes differently
 * depending on the digits before it. The shift is a static field, reset at the start of Encrypt
 * and of Decrypt, and shared by every call.
 */
using System.Text;

namespace BackendLibrary.Backend.Utils
{
    public class QRCodeEncrypterV2
    {
        /// <summary>
        /// Indexed by the shifted value 0 to 9. DecodeSymbol searches it linearly for the reverse
        /// lookup.
        /// </summary>
        private static readonly char[] EncodingTable = new[] { '5', '2', '7', '8', '4', '1', '0', '6', '3', '9' };

        /// <summary>
        /// Static and updated per symbol, so the result of a call depends on the symbols already
        /// processed in that call.
        /// </summary>
        private static int _encryptingTableShift;

        /// <summary>
        /// The index is (shift+digit) mod 10, and it becomes the new shift. For example, "34" from
        /// shift 0 uses index 3, then index 7, leaving the shift at 7.
        /// </summary>
        private static char EncodeSymbol(char src)
        {
            var value = src - '0';
            var dstValue = GetRoundSum(_encryptingTableShift, value);
            var result = EncodingTable[dstValue];
            _encryptingTableShift = GetRoundSum(_encryptingTableShift,value);
            return result;
        }

        /// <summary>
        /// A character not found in the table leaves srcValue at 0 and is decoded as if it sat at
        /// index 0.
        /// </summary>
        private static char DecodeSymbol(char src)
        {
            int srcValue = 0;
            for (int i = 0; i < EncodingTable.Length; i++)
            {
                if (EncodingTable[i] == src)
                {
                    srcValue = i;
                    break;
                }
            }

            srcValue = GetRoundSum(srcValue, _encryptingTableShift);
            _encryptingTableShift = GetRoundSub(_encryptingTableShift, srcValue);

            return (char)(srcValue + '0');
        }

        /// <summary>
        /// Addition mod 10, valid only when a+b is at most 19. That holds for two digit values; a
        /// non-digit input gives a value outside the table.
        /// </summary>
        private static int GetRoundSum(int a, int b)
        {
            int result = a + b;
            if (result <= 9) return result;
            return result - 10;
        }

        private static int GetRoundSub(int a, int b)
        {
            int result = a - b;
            if (result >= 0) return result;
            return result + 10;
        }

        public static string Encrypt(string srcString)
        {
            char[] srcChars = srcString.ToCharArray();
            var dstBuilder = new StringBuilder(srcChars.Length);

            _encryptingTableShift = 0;
            for (int i = 0; i < srcChars.Length; i++)
                dstBuilder.Append(EncodeSymbol(srcChars[i]));

            return dstBuilder.ToString();
        }

        public static string Decrypt(string srcString)
        {
            char[] srcChars = srcString.ToCharArray();

            _encryptingTableShift = 0;
            var dstBuilder = new StringBuilder(srcChars.Length);
            for (int i = 0; i < srcChars.Length; i++)
                dstBuilder.Append(DecodeSymbol(srcChars[i]));

            return dstBuilder.ToString();
        }
    }
}
