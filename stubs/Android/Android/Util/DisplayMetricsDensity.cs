// Stand-in for the Android host: Android.Util.DisplayMetricsDensity.
namespace Android.Util
{
    public enum DisplayMetricsDensity
    {
        Low = 120,
        Medium = 160,
        High = 240
    }
}
