// Stand-in for the Android host: android.os.Handler, bound to the main looper.
using System;

namespace Android.OS
{
    /// <summary>
    /// Always uses the main looper, not the creating thread's looper as on Android.
    /// </summary>
    public class Handler : Java.Lang.Object
    {
        private readonly Action<Message> _handler;

        public Handler(Action<Message> handler)
        {
            _handler = handler;
        }

        public bool SendMessage(Message msg)
        {
            return SendMessageDelayed(msg, 0);
        }

        public bool Post(Action action)
        {
            Looper.MainLooper.Post(action, 0);
            return true;
        }

        public bool SendMessageDelayed(Message msg, long delayMillis)
        {
            Looper.MainLooper.Post(() => _handler(msg), delayMillis);
            return true;
        }
    }
}
