// Stand-in for the Android host: Android.Net.Wifi.WifiManager with Wi-Fi switched off.
namespace Android.Net.Wifi
{
    public class WifiManager : Java.Lang.Object
    {
        public bool IsWifiEnabled
        {
            get { return false; }
        }

        public WifiInfo ConnectionInfo
        {
            get { return new WifiInfo(); }
        }
    }
}
