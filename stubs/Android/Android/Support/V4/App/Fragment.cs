// Stand-in for the Android host: support-v4 Fragment, moved through its lifecycle by its FragmentManager.
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        internal const int Created = 1;
        internal const int Started = 2;
        internal const int Resumed = 3;
        internal const int Removed = 4;

        internal int State { get; set; }

        internal string Tag { get; set; }

        public Bundle Arguments { get; set; }

        public FragmentActivity Activity { get; internal set; }

        public Resources Resources
        {
            get { return Resources.Instance; }
        }

        public Android.Views.View View { get; internal set; }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        // Creates the fragment and its view; DialogFragment puts the view in its dialog.
        internal virtual void Create(ViewGroup container)
        {
            // Saved state is always null here, even when the activity saved some; Android passes
            // the restored bundle.
            OnCreate(null);
            View = OnCreateView(new LayoutInflater(Activity), container, null);
            State = Created;
        }

        internal virtual void DestroyView()
        {
        }

        // Follows the activity's state upwards or downwards, as the FragmentManager dispatches it.
        internal void MoveTo(int state)
        {
            if (State == Removed)
            {
                return;
            }
            bool remove = state == Removed;
            if (remove)
            {
                state = 0;
            }
            if (state >= Started && State == Created)
            {
                OnStart();
                State = Started;
            }
            if (state >= Resumed && State == Started)
            {
                OnResume();
                State = Resumed;
            }
            if (state < Resumed && State == Resumed)
            {
                OnPause();
                State = Started;
            }
            // Dropping to Created calls no OnStop, and removal calls no OnDestroyView or
            // OnDestroy, which Android calls at these steps.
            if (state < Started && State == Started)
            {
                State = Created;
            }
            if (remove && State == Created)
            {
                DestroyView();
                State = Removed;
            }
        }
    }
}
