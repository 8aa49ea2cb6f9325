using System;
using System.Text;

namespace BackendLibrary.Backend.Utils
{
    /// <summary>
    /// Local obfuscation of stored values (not a cipher) and the CRC32 checksum.
    /// </summary>
    public static class Crypto
    {
        private const string ObfuscationKey = "lp-client-id";

        public static string LpEncryptString(string s)
        {
            if (s == null) return null;
            return Convert.ToBase64String(Obfuscate(Encoding.UTF8.GetBytes(s)));
        }

        public static string LpDecryptString(string s)
        {
            if (s == null) return null;
            return Encoding.UTF8.GetString(Obfuscate(Convert.FromBase64String(s)));
        }

        // XOR with the repeated key, so applying it twice gives the bytes back.
        private static byte[] Obfuscate(byte[] bytes)
        {
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] ^= (byte)ObfuscationKey[i % ObfuscationKey.Length];
            }
            return bytes;
        }

        /// <summary>
        /// CRC32 (IEEE) of the UTF-8 bytes as 8 upper-case hex digits.
        /// </summary>
        public static string CalculateCRC32(string s)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return (~crc).ToString("X8");
        }
    }
}
