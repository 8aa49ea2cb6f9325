// Stand-in for the Android host: android.content.ContentResolver.
namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
    }
}
