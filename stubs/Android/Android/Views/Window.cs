// Stand-in for the Android host: android.view.Window, holding an activity's or dialog's content view.
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        internal Window(Context context)
        {
        }

        internal View Content { get; set; }

        public void AddFlags(WindowManagerFlags flags)
        {
        }

        public void SetBackgroundDrawable(Drawable drawable)
        {
        }
    }
}
