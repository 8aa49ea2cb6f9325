// Stand-in for the Android host: android.app.NotificationManager; the Device shows the notifications and opens them on a tap.
namespace Android.App
{
    public class NotificationManager : Java.Lang.Object
    {
        public void Notify(int id, Notification notification)
        {
            lock (Host.Notifications)
            {
                Host.Notifications[id] = notification;
            }
        }

        public void CancelAll()
        {
            lock (Host.Notifications)
            {
                Host.Notifications.Clear();
            }
        }
    }
}
