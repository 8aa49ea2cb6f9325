// Stand-in for the Android host: PackageManager query flags.
namespace Android.Content.PM
{
    public enum PackageInfoFlags
    {
        MatchDefaultOnly = 0x10000
    }
}
