// Stand-in for the Android host: Android.Telephony.TelephonyManager of the emulator.
namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        public string DeviceId
        {
            get { return "358240051111110"; }
        }

        public string NetworkOperatorName
        {
            get { return "Android"; }
        }
    }
}
