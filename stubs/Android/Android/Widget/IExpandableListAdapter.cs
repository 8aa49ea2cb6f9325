// Stand-in for the Android host: android.widget.ExpandableListAdapter.
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Android's interface also declares getGroup, getChild, getGroupId and isChildSelectable.
    /// </summary>
    public interface IExpandableListAdapter
    {
        int GroupCount { get; }

        int GetChildrenCount(int groupPosition);

        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);

        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);

        long GetChildId(int groupPosition, int childPosition);

        void OnGroupExpanded(int groupPosition);

        void OnGroupCollapsed(int groupPosition);
    }
}
