// Stand-in for the Android host: android.view.Gravity values.
namespace Android.Views
{
    public enum GravityFlags
    {
        Center = 17
    }
}
