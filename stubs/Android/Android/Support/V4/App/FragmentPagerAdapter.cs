// Stand-in for the Android host: support-v4 FragmentPagerAdapter; a page's fragment is made once and kept.
using System.Collections.Generic;
using Android.Support.V4.View;
using Android.Views;

namespace Android.Support.V4.App
{
    public abstract class FragmentPagerAdapter : PagerAdapter
    {
        private readonly FragmentManager _manager;
        private readonly Dictionary<int, Fragment> _pages = new Dictionary<int, Fragment>();

        protected FragmentPagerAdapter(FragmentManager fm)
        {
            _manager = fm;
        }

        public abstract Fragment GetItem(int position);

        internal override Android.Views.View Page(ViewPager pager, int position)
        {
            Fragment fragment;
            // Fragments stay attached for good; Android detaches pages that leave the offscreen
            // window.
            if (!_pages.TryGetValue(position, out fragment))
            {
                _pages[position] = fragment = GetItem(position);
                _manager.Add(fragment, "android:switcher:" + pager.Id + ":" + position, 0);
            }
            return fragment.View;
        }
    }
}
