// Stand-in for the Android host: android.widget.ExpandableListView; its rows are the groups and the children of open groups.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Widget
{
    public class ExpandableListView : ListView
    {
        private readonly HashSet<int> _expanded = new HashSet<int>();
        private IExpandableListAdapter _adapter;

        internal readonly List<(int Group, int Child)> Positions = new List<(int, int)>();

        public ExpandableListView(Context context) : base(context)
        {
        }

        public event EventHandler<ChildClickEventArgs> ChildClick;

        public void SetAdapter(IExpandableListAdapter adapter)
        {
            var old = _adapter as BaseExpandableListAdapter;
            if (old != null)
            {
                old.Changed -= Refresh;
            }
            _adapter = adapter;
            _expanded.Clear();
            var changing = adapter as BaseExpandableListAdapter;
            if (changing != null)
            {
                changing.Changed += Refresh;
            }
            Refresh();
        }

        public bool ExpandGroup(int groupPos)
        {
            if (!_expanded.Add(groupPos))
            {
                return false;
            }
            _adapter.OnGroupExpanded(groupPos);
            Refresh();
            return true;
        }

        internal override void Refresh()
        {
            if (!Looper.MainLooper.IsCurrent)
            {
                Looper.MainLooper.Post(Refresh, 0);
                return;
            }
            RemoveAll();
            Positions.Clear();
            for (int g = 0; _adapter != null && g < _adapter.GroupCount; g++)
            {
                bool expanded = _expanded.Contains(g);
                AddView(_adapter.GetGroupView(g, expanded, null, this) ?? new View(Context));
                Positions.Add((g, -1));
                int count = expanded ? _adapter.GetChildrenCount(g) : 0;
                for (int c = 0; c < count; c++)
                {
                    AddView(_adapter.GetChildView(g, c, c == count - 1, null, this) ?? new View(Context));
                    Positions.Add((g, c));
                }
            }
        }

        // A group row opens or closes its group; a child row is a child click.
        internal override void ClickRow(int position)
        {
            var (group, child) = Positions[position];
            if (child >= 0)
            {
                ChildClick?.Invoke(this, new ChildClickEventArgs(Children[position]));
                return;
            }
            // Android first offers the tap to a group-click listener; here a group row always
            // opens or closes.
            if (_expanded.Remove(group))
            {
                _adapter.OnGroupCollapsed(group);
                Refresh();
            }
            else
            {
                ExpandGroup(group);
            }
        }

        /// <summary>
        /// Xamarin's args also carry the parent, the group and child positions, the id and Handled;
        /// these carry only the clicked view.
        /// </summary>
        public class ChildClickEventArgs : EventArgs
        {
            internal ChildClickEventArgs(View clickedView)
            {
                ClickedView = clickedView;
            }

            public View ClickedView { get; private set; }
        }
    }
}
