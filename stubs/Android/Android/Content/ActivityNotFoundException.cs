// Stand-in for the Android host: android.content.ActivityNotFoundException.
using System;

namespace Android.Content
{
    public class ActivityNotFoundException : Exception
    {
    }
}
