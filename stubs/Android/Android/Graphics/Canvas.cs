// Stand-in for the Android host: Android.Graphics.Canvas drawing onto a bitmap's pixels.
namespace Android.Graphics
{
    public class Canvas : Java.Lang.Object
    {
        internal readonly Bitmap Bitmap;

        public Canvas(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public void DrawColor(Color color)
        {
            for (int i = 0; i < Bitmap.Pixels.Length; i++)
            {
                Blend(i, (int)color);
            }
        }

        // Source-over: the colour is laid over the pixel by its alpha.
        internal void Blend(int index, int argb)
        {
            int dst = Bitmap.Pixels[index];
            double sa = (argb >> 24 & 0xFF) / 255.0, da = (dst >> 24 & 0xFF) / 255.0 * (1 - sa), a = sa + da;
            if (a == 0)
            {
                return;
            }
            int result = (int)System.Math.Round(a * 255) << 24;
            for (int shift = 0; shift < 24; shift += 8)
            {
                result |= (int)System.Math.Round(((argb >> shift & 0xFF) * sa + (dst >> shift & 0xFF) * da) / a) << shift;
            }
            Bitmap.Put(index, result);
        }
    }
}
