// Stand-in for the Android host: support-v4 FragmentTransaction; a commit runs on the next turn of the main thread.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Support.V4.App
{
    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager _manager;
        private readonly List<Action> _operations = new List<Action>();

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        public FragmentTransaction Add(Fragment fragment, string tag)
        {
            _operations.Add(() => _manager.Add(fragment, tag, 0));
            return this;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment)
        {
            _operations.Add(() => _manager.Add(fragment, null, containerViewId));
            return this;
        }

        public int CommitAllowingStateLoss()
        {
            Looper.MainLooper.Post(() => _operations.ForEach(operation => operation()), 0);
            // Always returns 0 in this stub; Android returns a negative number unless
            // addToBackStack was called.
            return 0;
        }
    }
}
