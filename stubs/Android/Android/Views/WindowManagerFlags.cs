// Stand-in for the Android host: WindowManager.LayoutParams flags.
namespace Android.Views
{
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x80
    }
}
