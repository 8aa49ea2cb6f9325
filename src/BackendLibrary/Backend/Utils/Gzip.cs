using System.IO;
using System.IO.Compression;

namespace BackendLibrary.Backend.Utils
{
    /// <summary>
    /// Gzip reply bodies, recognised by their signature rather than by the headers.
    /// </summary>
    public static class Gzip
    {
        public static bool IsGzipped(byte[] data)
        {
            return data != null && data.Length >= 2 && data[0] == 0x1F && data[1] == 0x8B;
        }

        public static byte[] Decompress(byte[] data)
        {
            using (var input = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                input.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
