// Stand-in for the Android host: Notification.FLAG_* values.
using System;

namespace Android.App
{
    [Flags]
    public enum NotificationFlags
    {
        AutoCancel = 16
    }
}
