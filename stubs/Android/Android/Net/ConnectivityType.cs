// Stand-in for the Android host: Android.Net.ConnectivityType.
namespace Android.Net
{
    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1
    }
}
