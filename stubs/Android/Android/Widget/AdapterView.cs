// Stand-in for the Android host: android.widget.AdapterView; the rows are asked from the adapter when it is set or changes.
using System;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        private IAdapter _adapter;

        protected AdapterView(Context context) : base(context)
        {
        }

        internal IAdapter RowAdapter
        {
            get { return _adapter; }
            set
            {
                var old = _adapter as BaseAdapter;
                if (old != null)
                {
                    old.Changed -= Refresh;
                }
                _adapter = value;
                var adapter = value as BaseAdapter;
                if (adapter != null)
                {
                    adapter.Changed += Refresh;
                }
                Refresh();
            }
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        internal virtual void Refresh()
        {
            if (!Looper.MainLooper.IsCurrent)
            {
                Looper.MainLooper.Post(Refresh, 0);
                return;
            }
            // Unlike Android, which asks only for the rows on screen and recycles their views,
            // this stub removes and rebuilds every row and always passes a null convertView.
            RemoveAll();
            for (int i = 0; _adapter != null && i < _adapter.Count; i++)
            {
                AddView(_adapter.GetView(i, null, this) ?? new View(Context));
            }
        }

        // The Device picks row N.
        internal virtual void ClickRow(int position)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(position));
        }

        /// <summary>
        /// Xamarin's args also carry the parent, the clicked view and the id; these carry only the
        /// position.
        /// </summary>
        public class ItemClickEventArgs : EventArgs
        {
            internal ItemClickEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; private set; }
        }
    }
}
