// Stand-in for the Android host: Android.Runtime.RaiseThrowableEventArgs.
using System;

namespace Android.Runtime
{
    /// <summary>
    /// No Handled property, unlike Xamarin.
    /// </summary>
    public class RaiseThrowableEventArgs : EventArgs
    {
        internal RaiseThrowableEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
