// Stand-in for the Android host: the arguments of a dialog button or item click.
using System;

namespace Android.Content
{
    public class DialogClickEventArgs : EventArgs
    {
        internal DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; private set; }
    }
}
