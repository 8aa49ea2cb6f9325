// Stand-in for the Android host: android.widget.TableRow.
using Android.Content;

namespace Android.Widget
{
    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context)
        {
        }
    }
}
