// Stand-in for the Android host: android.widget.BaseExpandableListAdapter.
using System;
using Android.Views;

namespace Android.Widget
{
    public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        internal event Action Changed;

        public abstract int GroupCount { get; }

        public abstract bool HasStableIds { get; }

        public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);

        public abstract long GetChildId(int groupPosition, int childPosition);

        public abstract int GetChildrenCount(int groupPosition);

        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);

        public abstract Java.Lang.Object GetGroup(int groupPosition);

        public abstract long GetGroupId(int groupPosition);

        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);

        public abstract bool IsChildSelectable(int groupPosition, int childPosition);

        public virtual void OnGroupCollapsed(int groupPosition)
        {
        }

        public virtual void OnGroupExpanded(int groupPosition)
        {
        }

        /// <summary>
        /// Android notifies every registered DataSetObserver; here only handlers of Changed run,
        /// such as an ExpandableListView holding this adapter.
        /// </summary>
        public virtual void NotifyDataSetChanged()
        {
            Changed?.Invoke();
        }
    }
}
