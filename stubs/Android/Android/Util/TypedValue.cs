// Stand-in for the Android host: Android.Util.TypedValue.
namespace Android.Util
{
    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            // Only dip is scaled here; Android also converts sp, pt, in and mm.
            return unit == ComplexUnitType.Dip ? value * metrics.Density : value;
        }
    }
}
