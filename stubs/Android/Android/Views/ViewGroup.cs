// Stand-in for the Android host: android.view.ViewGroup, a view with children.
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount
        {
            get { return Children.Count; }
        }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < Children.Count ? Children[index] : null;
        }

        public void AddView(View child)
        {
            // A child that already has a parent is moved here; Android throws
            // IllegalStateException until it is removed from its parent.
            child.ParentGroup?.Children.Remove(child);
            child.ParentGroup = this;
            Children.Add(child);
        }

        internal void RemoveAll()
        {
            foreach (View child in Children)
            {
                child.ParentGroup = null;
            }
            Children.Clear();
        }

        public override View FindViewById(int id)
        {
            View found = base.FindViewById(id);
            for (int i = 0; found == null && i < Children.Count; i++)
            {
                found = Children[i].FindViewById(id);
            }
            return found;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int TopMargin { get; set; }

            public int BottomMargin { get; set; }
        }
    }
}
