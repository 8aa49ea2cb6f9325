// Stand-in for the Android host: Android.Graphics.Drawables.BitmapDrawable.
namespace Android.Graphics.Drawables
{
    public class BitmapDrawable : Drawable
    {
        internal readonly Bitmap Bitmap;

        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        // The bitmap is stretched over the whole canvas, as over the bounds of the view it backs.
        public override void Draw(Canvas canvas)
        {
            Bitmap target = canvas.Bitmap;
            for (int y = 0; y < target.Height; y++)
            {
                for (int x = 0; x < target.Width; x++)
                {
                    canvas.Blend(y * target.Width + x, Bitmap.Pixels[y * Bitmap.Height / target.Height * Bitmap.Width + x * Bitmap.Width / target.Width]);
                }
            }
        }
    }
}
