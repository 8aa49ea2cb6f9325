// Stand-in for the Android host: android.view.animation.AlphaAnimation.
namespace Android.Views.Animations
{
    public class AlphaAnimation : Animation
    {
        public AlphaAnimation(float fromAlpha, float toAlpha)
        {
        }
    }
}
