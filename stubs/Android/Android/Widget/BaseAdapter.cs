// Stand-in for the Android host: android.widget.BaseAdapter; NotifyDataSetChanged makes its list ask for the rows again.
using System;
using Android.Views;

namespace Android.Widget
{
    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal event Action Changed;

        public abstract int Count { get; }

        public virtual bool HasStableIds
        {
            get { return false; }
        }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual void NotifyDataSetChanged()
        {
            Changed?.Invoke();
        }
    }
}
