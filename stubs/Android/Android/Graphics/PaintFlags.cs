// Stand-in for the Android host: Android.Graphics.PaintFlags.
namespace Android.Graphics
{
    public enum PaintFlags
    {
        UnderlineText = 8
    }
}
