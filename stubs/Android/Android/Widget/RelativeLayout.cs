// Stand-in for the Android host: android.widget.RelativeLayout.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }

        public void SetGravity(GravityFlags gravity)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            /// <summary>
            /// Rules are dropped here; Android lays the child out by them.
            /// </summary>
            public void AddRule(LayoutRules verb)
            {
            }
        }
    }
}
