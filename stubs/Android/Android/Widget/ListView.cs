// Stand-in for the Android host: android.widget.ListView.
using Android.Content;

namespace Android.Widget
{
    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context)
        {
        }

        public IListAdapter Adapter
        {
            get { return (IListAdapter)RowAdapter; }
            set { RowAdapter = value; }
        }

        /// <summary>
        /// Does nothing here; Android selects that row and scrolls to it.
        /// </summary>
        public void SetSelection(int position)
        {
        }
    }
}
