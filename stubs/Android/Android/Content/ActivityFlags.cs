// Stand-in for the Android host: Intent flags the app uses.
using System;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000,
        MultipleTask = 0x08000000,
        NewTask = 0x10000000
    }
}
