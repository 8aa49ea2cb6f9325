// Stand-in for the Android host: android.webkit.WebSettings (kept, not acted on).
namespace Android.Webkit
{
    public class WebSettings : Java.Lang.Object
    {
        internal WebSettings()
        {
        }

        public bool BuiltInZoomControls { get; set; }

        public bool JavaScriptEnabled { get; set; }

        /// <summary>
        /// Starts at 0 in this stub; Android defaults to 16.
        /// </summary>
        public int DefaultFontSize { get; set; }

        public void SetLayoutAlgorithm(LayoutAlgorithm l)
        {
        }

        public enum LayoutAlgorithm
        {
            SingleColumn = 1,
            NarrowColumns = 2
        }
    }
}
