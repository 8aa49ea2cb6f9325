// Stand-in for the Android host: Android.Graphics.Bitmap, ARGB pixels; PNG written through StbImageWriteSharp.
using System;
using System.IO;
using StbImageWriteSharp;

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        internal readonly int[] Pixels;
        private readonly Config _config;

        internal Bitmap(int width, int height, Config config)
        {
            Width = width;
            Height = height;
            _config = config;
            Pixels = new int[width * height];
            if (config == Config.Rgb565)
            {
                Array.Fill(Pixels, unchecked((int)0xFF000000));
            }
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public bool IsRecycled { get; private set; }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(width, height, config);
        }

        // Maps each target pixel back through the inverse matrix onto the source area (nearest pixel).
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            double minX = Math.Min(0, Math.Min(m.A * width, Math.Min(m.B * height, m.A * width + m.B * height)));
            double maxX = Math.Max(0, Math.Max(m.A * width, Math.Max(m.B * height, m.A * width + m.B * height)));
            double minY = Math.Min(0, Math.Min(m.C * width, Math.Min(m.D * height, m.C * width + m.D * height)));
            double maxY = Math.Max(0, Math.Max(m.C * width, Math.Max(m.D * height, m.C * width + m.D * height)));
            var result = new Bitmap((int)Math.Round(maxX - minX), (int)Math.Round(maxY - minY), source._config);
            double det = m.A * m.D - m.B * m.C;
            // filter is ignored, unlike Android, which smooths the result when it is true.
            for (int ty = 0; ty < result.Height; ty++)
            {
                for (int tx = 0; tx < result.Width; tx++)
                {
                    double px = tx + 0.5 + minX, py = ty + 0.5 + minY;
                    int sx = (int)Math.Floor((m.D * px - m.B * py) / det), sy = (int)Math.Floor((m.A * py - m.C * px) / det);
                    if (sx >= 0 && sx < width && sy >= 0 && sy < height)
                    {
                        result.Pixels[ty * result.Width + tx] = source.Pixels[(y + sy) * source.Width + x + sx];
                    }
                }
            }
            return result;
        }

        public void SetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    Put((y + row) * Width + x + col, pixels[offset + row * stride + col]);
                }
            }
        }

        // An Rgb565 bitmap keeps no alpha: every pixel is opaque.
        internal void Put(int index, int argb)
        {
            // Colors keep all eight bits per channel, unlike Android's Rgb565, which keeps only 5,
            // 6 and 5 bits.
            Pixels[index] = _config == Config.Rgb565 ? argb | unchecked((int)0xFF000000) : argb;
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            var rgba = new byte[Pixels.Length * 4];
            for (int i = 0; i < Pixels.Length; i++)
            {
                rgba[i * 4] = (byte)(Pixels[i] >> 16);
                rgba[i * 4 + 1] = (byte)(Pixels[i] >> 8);
                rgba[i * 4 + 2] = (byte)Pixels[i];
                rgba[i * 4 + 3] = (byte)(Pixels[i] >> 24);
            }
            new ImageWriter().WritePng(rgba, Width, Height, ColorComponents.RedGreenBlueAlpha, stream);
            return true;
        }

        public void Recycle()
        {
            // Pixels stay usable, unlike Android, where a recycled bitmap's pixels are freed and
            // reading them throws.
            IsRecycled = true;
        }

        public sealed class Config : Java.Lang.Object
        {
            public static Config Argb8888 { get; } = new Config();

            public static Config Rgb565 { get; } = new Config();
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            public static CompressFormat Png { get; } = new CompressFormat();
        }
    }
}
