// Stand-in for the Android host: Android.Graphics.BitmapFactory, PNG and JPEG read through StbImageSharp.
using System;
using StbImageSharp;

namespace Android.Graphics
{
    public class BitmapFactory : Java.Lang.Object
    {
        // Bytes that are no image give null, as on Android.
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data.AsSpan(offset, length).ToArray(), ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return null;
            }
            var bitmap = new Bitmap(image.Width, image.Height, Bitmap.Config.Argb8888);
            for (int i = 0; i < bitmap.Pixels.Length; i++)
            {
                bitmap.Pixels[i] = image.Data[i * 4 + 3] << 24 | image.Data[i * 4] << 16 | image.Data[i * 4 + 1] << 8 | image.Data[i * 4 + 2];
            }
            return bitmap;
        }
    }
}
