// Stand-in for the Android host: android.view.Display, 720x1280 portrait.
namespace Android.Views
{
    public class Display : Java.Lang.Object
    {
        public int Width
        {
            get { return 720; }
        }

        public int Height
        {
            get { return 1280; }
        }
    }
}
