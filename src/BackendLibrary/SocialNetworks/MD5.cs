using System;
using System.Text;

namespace BackendLibrary.SocialNetworks
{
    public static class MD5
    {
        /// <summary>
        /// Lower-case hex MD5 of the UTF-8 bytes.
        /// </summary>
        public static string GetMD5Hash(string s)
        {
            return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLower();
        }
    }
}
