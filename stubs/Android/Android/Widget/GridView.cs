// Stand-in for the Android host: android.widget.GridView.
using Android.Content;

namespace Android.Widget
{
    public class GridView : AdapterView
    {
        public GridView(Context context) : base(context)
        {
        }

        public IListAdapter Adapter
        {
            get { return (IListAdapter)RowAdapter; }
            set { RowAdapter = value; }
        }
    }
}
