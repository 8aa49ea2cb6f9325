// Stand-in for the Android host: support-v4 ViewPager showing one page; the Device picks the page.
using Android.Content;
using Android.Views;

namespace Android.Support.V4.View
{
    public class ViewPager : ViewGroup
    {
        private PagerAdapter _adapter;
        private int _currentItem;

        public ViewPager(Context context) : base(context)
        {
        }

        public PagerAdapter Adapter
        {
            get { return _adapter; }
            set
            {
                _adapter = value;
                CurrentItem = 0;
            }
        }

        internal int CurrentItem
        {
            get { return _currentItem; }
            set
            {
                _currentItem = value;
                RemoveAll();
                // An out-of-range item leaves the pager empty in this stub, while Android clamps
                // it to the first or last page.
                Android.Views.View page = _adapter != null && value >= 0 && value < _adapter.Count ? _adapter.Page(this, value) : null;
                if (page != null)
                {
                    AddView(page);
                }
            }
        }
    }
}
