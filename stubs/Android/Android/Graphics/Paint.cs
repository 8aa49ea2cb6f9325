// Stand-in for the Android host: Android.Graphics.Paint.
namespace Android.Graphics
{
    public class Paint : Java.Lang.Object
    {
    }
}
