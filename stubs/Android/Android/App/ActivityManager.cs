// Stand-in for the Android host: android.app.ActivityManager.
using Android.Content.PM;

namespace Android.App
{
    public class ActivityManager : Java.Lang.Object
    {
        public ConfigurationInfo DeviceConfigurationInfo { get; } = new ConfigurationInfo();
    }
}
