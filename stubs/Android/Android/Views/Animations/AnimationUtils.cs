// Stand-in for the Android host: android.view.animation.AnimationUtils.
using Android.Content;

namespace Android.Views.Animations
{
    public static class AnimationUtils
    {
        public static Animation LoadAnimation(Context context, int id)
        {
            return new Animation();
        }
    }
}
