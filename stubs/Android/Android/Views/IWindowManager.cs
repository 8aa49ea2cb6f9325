// Stand-in for the Android host: android.view.WindowManager.
namespace Android.Views
{
    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }
}
