// Stand-in for the Android host: android.widget.ImageView, keeping the image it shows.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        internal Drawable Image { get; private set; }

        public void SetImageBitmap(Bitmap bm)
        {
            Image = bm == null ? null : new BitmapDrawable(bm);
        }

        public void SetImageDrawable(Drawable drawable)
        {
            Image = drawable;
        }

        public void SetImageResource(int resId)
        {
            Image = Context.Resources.GetDrawable(resId);
        }

        /// <summary>
        /// Ignored here, unlike Android, which scales the image by it.
        /// </summary>
        public void SetScaleType(ScaleType scaleType)
        {
        }

        public enum ScaleType
        {
            CenterCrop = 6
        }
    }
}
