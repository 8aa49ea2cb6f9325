// Stand-in for the Android host: android.app.Notification.
using Android.Content;

namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        public Notification(int icon, string tickerText)
        {
            // Kept as the title while TickerText stays unset, unlike Android's constructor, which
            // sets the ticker text.
            Title = tickerText;
        }

        public NotificationFlags Flags { get; set; }

        public Java.Lang.ICharSequence TickerText { get; set; }

        internal string Title { get; private set; }

        internal string Text { get; private set; }

        internal PendingIntent ContentIntent { get; private set; }

        public void SetLatestEventInfo(Context context, string contentTitle, string contentText, PendingIntent contentIntent)
        {
            Title = contentTitle;
            Text = contentText;
            ContentIntent = contentIntent;
        }
    }
}
