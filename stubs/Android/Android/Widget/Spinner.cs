// Stand-in for the Android host: android.widget.Spinner; the Device picks an item, which becomes the selection.
using Android.Content;

namespace Android.Widget
{
    public class Spinner : AdapterView
    {
        private int _position;

        public Spinner(Context context) : base(context)
        {
        }

        public ISpinnerAdapter Adapter
        {
            get { return (ISpinnerAdapter)RowAdapter; }
            set
            {
                _position = 0;
                RowAdapter = value;
            }
        }

        // A non-empty spinner always shows an item: the first when nothing valid was selected.
        internal int Position
        {
            get { return RowAdapter == null || RowAdapter.Count == 0 ? -1 : _position < 0 || _position >= RowAdapter.Count ? 0 : _position; }
        }

        public Java.Lang.Object SelectedItem
        {
            get { return Position < 0 ? null : RowAdapter.GetItem(Position); }
        }

        public void SetSelection(int position)
        {
            _position = position;
        }

        internal override void Refresh()
        {
        }

        internal override void ClickRow(int position)
        {
            SetSelection(position);
        }
    }
}
