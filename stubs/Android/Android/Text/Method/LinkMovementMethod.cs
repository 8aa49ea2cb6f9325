// Stand-in for the Android host: android.text.method.LinkMovementMethod; with it the Device can pick a text's links.
namespace Android.Text.Method
{
    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}
