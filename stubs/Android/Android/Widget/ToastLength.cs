// Stand-in for the Android host: Toast durations.
namespace Android.Widget
{
    public enum ToastLength
    {
        Long = 1
    }
}
