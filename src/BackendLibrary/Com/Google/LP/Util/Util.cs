using System;
using System.Security.Cryptography;
using System.Text;
using BackendLibrary.Backend.Utils;

namespace Com.Google.LP.Util
{
    /// <summary>
    /// The wire cipher of the protocol (AES-CBC under a fixed key, the IV in front, sent as Base64
    /// text) and the device UDI.
    /// </summary>
    public static class Util
    {
        private static readonly byte[] WireKey = SHA256.HashData(Encoding.UTF8.GetBytes("lp-wire-protocol-key"));

        public static string Encrypt(string xmlRequest)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = WireKey;
                byte[] iv = RandomNumberGenerator.GetBytes(16);
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(xmlRequest), iv);
                var data = new byte[iv.Length + cipher.Length];
                iv.CopyTo(data, 0);
                cipher.CopyTo(data, iv.Length);
                return Convert.ToBase64String(data);
            }
        }

        public static string Decrypt(byte[] body)
        {
            string text = Encoding.UTF8.GetString(body);
            // A page that is not cipher text, such as a captive portal's HTML, is handed on as it
            // is, so the caller can recognise it.
            if (text.TrimStart().StartsWith("<"))
            {
                return text;
            }
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                aes.Key = WireKey;
                return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
            }
        }

        /// <summary>
        /// CRC32 of the non-empty ids plus "watch", then CRC32 of OS name plus platform number plus
        /// "dogs", lower-cased.
        /// </summary>
        public static string GenerateUdi(string deviceId, string deviceIdIos6, string deviceIdAdvertising, string deviceIdForVendor,
            string deviceIdAndroid, string osName, string platformNumber, string androidFingerprint)
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(deviceId))
            {
                sb.Append(deviceId);
            }
            foreach (string id in new[] { deviceIdIos6, deviceIdAdvertising, deviceIdForVendor, deviceIdAndroid })
            {
                if (!string.IsNullOrEmpty(id))
                {
                    sb.Append(id);
                }
            }
            sb.Append("watch");
            string crc1 = Crypto.CalculateCRC32(sb.ToString());
            string crc2 = Crypto.CalculateCRC32(osName + platformNumber + "dogs");
            return (crc1 + crc2).ToLower();
        }
    }
}
