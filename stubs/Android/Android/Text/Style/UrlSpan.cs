// Stand-in for the Android host: android.text.style.URLSpan, a link that opens its URL.
using Android.Content;
using Android.Views;

namespace Android.Text.Style
{
    internal class UrlSpan : ClickableSpan
    {
        internal UrlSpan(string url)
        {
            Url = url;
        }

        internal string Url { get; private set; }

        public override void OnClick(View widget)
        {
            widget.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(Url)));
        }
    }
}
