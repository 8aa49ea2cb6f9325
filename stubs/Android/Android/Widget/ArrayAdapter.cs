// Stand-in for the Android host: android.widget.ArrayAdapter; each row is a TextView with the item's text.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class ArrayAdapter<T> : BaseAdapter
    {
        private readonly Context _context;
        private readonly T[] _objects;

        /// <summary>
        /// The resource id is ignored; Android inflates that layout for each row, where this stub
        /// builds a bare TextView.
        /// </summary>
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects)
        {
            _context = context;
            _objects = objects;
        }

        public override int Count
        {
            get { return _objects.Length; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            object item = _objects[position];
            return item as Java.Lang.Object ?? new Java.Lang.String(item?.ToString());
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return new TextView(_context) { Text = _objects[position]?.ToString() };
        }

        public void SetDropDownViewResource(int resource)
        {
        }
    }
}
