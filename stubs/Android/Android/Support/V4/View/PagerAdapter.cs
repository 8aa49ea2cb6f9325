// Stand-in for the Android host: support-v4 PagerAdapter.
namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        internal abstract Android.Views.View Page(ViewPager pager, int position);
    }
}
