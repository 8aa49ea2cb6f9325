// Stand-in for the Android host: Android.Net.ConnectivityManager of a device online over mobile data, Wi-Fi off.
namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo
        {
            get { return new NetworkInfo(true); }
        }

        public NetworkInfo GetNetworkInfo(ConnectivityType networkType)
        {
            return new NetworkInfo(networkType != ConnectivityType.Wifi);
        }
    }
}
