// Stand-in for ViewPagerIndicator's CirclePageIndicator: the dots under a pager, which only draw.
using Android.Content;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Views;

namespace ViewPagerIndicator
{
    public class CirclePageIndicator : View
    {
        public CirclePageIndicator(Context context) : base(context)
        {
        }

        public void SetViewPager(ViewPager view)
        {
        }

        public void SetSnap(bool snap)
        {
        }

        public void SetFillColor(Color fillColor)
        {
        }

        public void SetStrokeColor(Color strokeColor)
        {
        }
    }
}
