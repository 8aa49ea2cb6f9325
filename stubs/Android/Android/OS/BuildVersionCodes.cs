// Stand-in for the Android host: android.os.Build.VERSION_CODES.
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Kitkat = 19
    }
}
