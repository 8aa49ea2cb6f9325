// Stand-in for the Android host: Android.Graphics.Drawables.Drawable.
namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public abstract void Draw(Canvas canvas);
    }
}
