// Stand-in for the Android host: Android.Provider.Settings.
using Android.Content;

namespace Android.Provider
{
    public class Settings : Java.Lang.Object
    {
        public const string ActionSettings = "android.settings.SETTINGS";
        public const string ActionWirelessSettings = "android.settings.WIRELESS_SETTINGS";

        public class Secure : Java.Lang.Object
        {
            public const string AndroidId = "android_id";

            public static string GetString(ContentResolver resolver, string name)
            {
                // Fixed id for AndroidId, null otherwise; resolver ignored.
                return name == AndroidId ? "5a4d1c2b3e6f7081" : null;
            }
        }
    }
}
