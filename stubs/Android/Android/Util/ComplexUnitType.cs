// Stand-in for the Android host: Android.Util.ComplexUnitType.
namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1
    }
}
