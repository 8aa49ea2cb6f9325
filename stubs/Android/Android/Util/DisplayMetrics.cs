// Stand-in for the Android host: Android.Util.DisplayMetrics of a 720x1280 high-density screen.
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public DisplayMetricsDensity DensityDpi
        {
            get { return DisplayMetricsDensity.High; }
        }

        public float Density
        {
            get { return 1.5f; }
        }
    }
}
