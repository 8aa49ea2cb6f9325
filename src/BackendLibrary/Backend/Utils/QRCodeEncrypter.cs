/*
 * Turns a "QrCoDe…" payload of digits and dots into a letter-and-digit string and back. Encrypt
 * replaces the prefix with '9' and maps each symbol through EncryptTable, reseeding four slots
 * with random characters before every symbol. It then inserts one to five noise letters from
 * NoiseSymbols. Decrypt maps character ranges back to digits and dots and skips the noise letters.
 * IsEncoded tells an encrypted string from a plain one.
 */
using System;
using System.Text;
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.Utils
{
    public class QRCodeEncrypter
    {
        private const string Prefix = "QrCoDe";
        private const char EncryptedPrefix = '9';

        /// <summary>
        /// There are 11 slots: one for each digit and the last one for a dot. Slots 0, 1, 5 and 10
        /// are overwritten by RegenerateRandomValues on every symbol; the rest stay fixed.
        /// </summary>
        private static readonly char[] EncryptTable = new[]{' ', ' ', 'h', 'j', 'f', ' ', 'u', '8', 'k', 's', ' '}; 

        private static void RegenerateRandomValues()
        {
            // The seed is the current millisecond timestamp cast to int. Symbols encrypted within
            // the same millisecond therefore get the same random picks.
            var random = new Random((int)EngineUtils.CurrentTimestampMilis);
            EncryptTable[0] = (char)(random.Next(5) + 'a');
            EncryptTable[1] = (char)(random.Next(5) + 'v');
            EncryptTable[5] = (char) (random.Next(5) + 'm');
            EncryptTable[10] = (char) (random.Next(8) + '0');
        }

        private const string NoiseSymbols = "gilrt";

        public static string Encrypt(string srcString)
        {
            // Any string without the prefix is rejected with a plain Exception before any output
            // is built.
            if (!srcString.StartsWith(Prefix))
                throw new Exception("Source string is not a QR-code string (no prefix)");

            char[] srcChars = srcString.ToCharArray();
            var dstString = new StringBuilder(srcChars.Length + 5);
            dstString.Append(EncryptedPrefix);

            // Encryption starts right after the six-character prefix. For example, "QrCoDe.3.1"
            // has 10 characters, so indices 6 to 9 give four symbols, and the output is 5
            // characters before noise is added.
            for (int i = Prefix.Length; i < srcChars.Length; i++)
            {
                RegenerateRandomValues();

                // Only digits and '.' map into the table. Any other character, such as '-', gives
                // an index outside 0 to 10 and throws IndexOutOfRangeException.
                var srcValue = srcChars[i] == '.' ? 10 : srcChars[i] - '0';
                dstString.Append(EncryptTable[srcValue]);

            }

            var random = new Random((int) EngineUtils.CurrentTimestampMilis);
            var noiseSymbols = random.Next(5) + 1;
            for (int i = 0; i < noiseSymbols; i++)
            {
                // Next(length-2)+1 gives positions 1 to length-2. For example, with a 5-character
                // string the noise goes at index 1, 2 or 3.
                var noisePos = random.Next(dstString.Length-2) + 1; //dont insert noise to first and last places
                var noiseSymbol = new[] { NoiseSymbols[random.Next(NoiseSymbols.Length)] };
                var noiseString = new string(noiseSymbol);
                dstString.Insert(noisePos, noiseString);
            }

            return dstString.ToString();

        }



        /// <summary>
        /// Restores the "QrCoDe" prefix and converts each later character by its range. Noise
        /// letters are skipped, and any other unknown character throws. An empty string fails on
        /// srcChars[0] with IndexOutOfRangeException.
        /// </summary>
        public static string Decrypt(string srcString)
        {
            char[] srcChars = srcString.ToCharArray();
            if (srcChars[0] != EncryptedPrefix)
                throw new Exception("Source string doesn't encoded correctly (no prefix).");

            var dstString = new StringBuilder(srcChars.Length);
            dstString.Append(Prefix);

            for (int i = 1; i < srcChars.Length; i++)
            {
                var value = srcChars[i];
                // The ranges match what RegenerateRandomValues can write: Next(5) spans five
                // letters from its base, and Next(8) gives the digits '0' to '7' for a dot.
                if (value >= 'a' && value <= 'e') dstString.Append('0');
                else if (value >= 'v' && value <= 'z') dstString.Append('1');
                else if (value == 'h') dstString.Append('2');
                else if (value == 'j') dstString.Append('3');
                else if (value == 'f') dstString.Append('4');
                else if (value >= 'm' && value <= 'q') dstString.Append('5');
                else if (value == 'u') dstString.Append('6');
                else if (value == '8') dstString.Append('7');
                else if (value == 'k') dstString.Append('8');
                else if (value == 's') dstString.Append('9');
                else if (value >= '0' && value <= '7') dstString.Append('.');
                else if(NoiseSymbols.IndexOf(value)==-1) throw new Exception("Source string doesn't encoded correctly. Unknown symbol "+value+" at position "+i);
            }

            return dstString.ToString();
        }

        /// <summary>
        /// A string is taken as encrypted when it starts with '9' and contains no dot, since
        /// Encrypt never emits '.'. An empty string throws IndexOutOfRangeException on src[0].
        /// </summary>
        public static bool IsEncoded(string src)
        {
            return src[0] == EncryptedPrefix && src.IndexOf('.') == -1;
        }
    }
}
