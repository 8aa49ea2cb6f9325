// Stand-in for the Android host: android.app.PendingIntent.
using Android.Content;

namespace Android.App
{
    public class PendingIntent : Java.Lang.Object
    {
        private PendingIntent(Intent intent)
        {
            Intent = intent;
        }

        internal Intent Intent { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            // Ignores requestCode and flags, which Android uses to match and reuse existing
            // pending intents.
            return new PendingIntent(intent);
        }
    }
}
