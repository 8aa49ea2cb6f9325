// Stands in for the loyalty platform server: the blank PNG it serves for every image request.
using System;
using System.IO;
using StbImageWriteSharp;

namespace LpServer
{
    public static class Png
    {
        public static byte[] Blank(int width, int height)
        {
            var pixels = new byte[width * height * 3];
            Array.Fill(pixels, (byte)0xFF);
            var png = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, png);
            return png.ToArray();
        }
    }
}
