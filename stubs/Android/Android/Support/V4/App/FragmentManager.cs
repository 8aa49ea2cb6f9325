// Stand-in for the Android host: support-v4 FragmentManager of one activity.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity _activity;
        private readonly List<Fragment> _fragments = new List<Fragment>();

        internal FragmentManager(FragmentActivity activity)
        {
            _activity = activity;
        }

        public int BackStackEntryCount
        {
            get { return 0; }
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        // Adds at once on the main thread: creates the fragment and brings it to the activity's state.
        internal void Add(Fragment fragment, string tag, int containerViewId)
        {
            // A fragment that is already added is ignored here, where Android throws.
            if (_activity.State == Activity.Destroyed || fragment.State != 0)
            {
                return;
            }
            fragment.Activity = _activity;
            fragment.Tag = tag;
            _fragments.Add(fragment);
            var container = containerViewId == 0 ? null : _activity.FindViewById<ViewGroup>(containerViewId);
            fragment.Create(container);
            if (container != null && fragment.View != null)
            {
                container.AddView(fragment.View);
            }
            fragment.MoveTo(_activity.State == Activity.Resumed ? Fragment.Resumed : _activity.State == Activity.Started ? Fragment.Started : Fragment.Created);
        }

        internal void Remove(Fragment fragment)
        {
            Looper.MainLooper.Post(() =>
            {
                if (_fragments.Remove(fragment))
                {
                    fragment.MoveTo(Fragment.Removed);
                    fragment.View?.ParentGroup?.Children.Remove(fragment.View);
                }
            }, 0);
        }

        internal void Dispatch(int state)
        {
            foreach (Fragment fragment in _fragments.ToList())
            {
                fragment.MoveTo(state);
            }
        }

        internal void SaveState(Bundle outState)
        {
            foreach (Fragment fragment in _fragments.ToList())
            {
                // Each fragment saves into a fresh bundle that is then dropped, so nothing reaches
                // outState, where Android stores fragment state.
                fragment.OnSaveInstanceState(new Bundle());
            }
        }
    }
}
