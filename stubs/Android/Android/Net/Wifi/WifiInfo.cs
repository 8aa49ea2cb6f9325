// Stand-in for the Android host: Android.Net.Wifi.WifiInfo.
namespace Android.Net.Wifi
{
    public class WifiInfo : Java.Lang.Object
    {
        public string MacAddress
        {
            get { return "02:00:00:00:00:00"; }
        }
    }
}
