// Stand-in for the Android host: android.webkit.CookieSyncManager; cookies live in the web views' HTTP client.
namespace Android.Webkit
{
    public class CookieSyncManager : Java.Lang.Object
    {
        public static CookieSyncManager Instance { get; } = new CookieSyncManager();

        public void Sync()
        {
        }
    }
}
