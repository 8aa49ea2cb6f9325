// Stand-in for the Android host: support-v4 FragmentActivity, passing its lifecycle on to its fragments.
using Android.App;
using Android.OS;

namespace Android.Support.V4.App
{
    public class FragmentActivity : Activity
    {
        private FragmentManager _fragments;

        public FragmentManager SupportFragmentManager
        {
            get { return _fragments ?? (_fragments = new FragmentManager(this)); }
        }

        protected override void OnStart()
        {
            base.OnStart();
            _fragments?.Dispatch(Fragment.Started);
        }

        protected override void OnResume()
        {
            base.OnResume();
            _fragments?.Dispatch(Fragment.Resumed);
        }

        protected override void OnPause()
        {
            _fragments?.Dispatch(Fragment.Started);
            base.OnPause();
        }

        protected override void OnStop()
        {
            _fragments?.Dispatch(Fragment.Created);
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            _fragments?.Dispatch(Fragment.Removed);
            base.OnDestroy();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            _fragments?.SaveState(outState);
        }
    }
}
