// Stand-in for the Android host: android.view.animation.Animation; nothing is animated.
namespace Android.Views.Animations
{
    public class Animation : Java.Lang.Object
    {
        public bool FillAfter { get; set; }

        public long Duration { get; set; }

        public long StartOffset { get; set; }
    }
}
