// Stand-in for the Android host: the arguments of TextView.TextChanged.
using System;

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        internal TextChangedEventArgs()
        {
        }
    }
}
