// Stand-in for the Android host: android.content.Context, one emulator-like device.
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Views;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string LayoutInflaterService = "layout_inflater";
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";
        public const string WifiService = "wifi";

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public PackageManager PackageManager { get; } = new PackageManager();

        public Resources Resources
        {
            get { return Resources.Instance; }
        }

        public string PackageName
        {
            get { return Host.PackageName; }
        }

        public Java.Lang.Object GetSystemService(string name)
        {
            // Each call builds a new manager, unlike Android, which hands back one shared instance
            // per service.
            switch (name)
            {
                case "activity":
                    return new ActivityManager();
                case ConnectivityService:
                    return new Android.Net.ConnectivityManager();
                case LayoutInflaterService:
                    return new LayoutInflater(this);
                case NotificationService:
                    return new NotificationManager();
                case TelephonyService:
                    return new Android.Telephony.TelephonyManager();
                case WifiService:
                    return new Android.Net.Wifi.WifiManager();
            }
            return null;
        }

        public void StartActivity(Intent intent)
        {
            Host.StartActivity(intent);
        }
    }
}
