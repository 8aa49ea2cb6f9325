// Stand-in for the Android host: PendingIntent.FLAG_* values (the app passes none).
namespace Android.App
{
    public enum PendingIntentFlags
    {
    }
}
