// Stand-in for the Android host: the window manager of the one 720x1280 screen.
namespace Android.Views
{
    internal class WindowManager : Java.Lang.Object, IWindowManager
    {
        internal static readonly WindowManager Instance = new WindowManager();

        public Display DefaultDisplay { get; } = new Display();
    }
}
