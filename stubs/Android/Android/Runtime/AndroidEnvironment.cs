// Stand-in for the Android host: Android.Runtime.AndroidEnvironment and its unhandled-exception event.
using System;

namespace Android.Runtime
{
    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        // The host calls this for an exception nothing on the main thread caught.
        internal static void RaiseUnhandled(Exception exception)
        {
            UnhandledExceptionRaiser?.Invoke(null, new RaiseThrowableEventArgs(exception));
        }
    }
}
