// Stand-in for the Android host: android.widget.Toast; the Device prints it once.
using Android.App;
using Android.Content;

namespace Android.Widget
{
    public class Toast : Java.Lang.Object
    {
        private readonly string _text;

        private Toast(string text)
        {
            _text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void Show()
        {
            Host.Say("toast: " + _text);
        }
    }
}
