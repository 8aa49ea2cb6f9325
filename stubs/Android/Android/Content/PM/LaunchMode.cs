// Stand-in for the Android host: activity launch modes.
namespace Android.Content.PM
{
    public enum LaunchMode
    {
        SingleTop = 1,
        SingleTask = 2
    }
}
