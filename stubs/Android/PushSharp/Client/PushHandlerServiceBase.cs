// Stand-in for PushSharp.Client's GCM service base, and for the push service that registers the app and delivers to it.
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;

namespace PushSharp.Client
{
    public abstract class PushHandlerServiceBase : Service
    {
        internal const string RegistrationAction = "com.google.android.c2dm.intent.REGISTRATION";
        internal const string ReceiveAction = "com.google.android.c2dm.intent.RECEIVE";
        public const string Token = "APA91bEmulatorRegistrationToken";

        protected PushHandlerServiceBase(params string[] senderIds)
        {
        }

        protected abstract void OnRegistered(Context context, string registrationId);

        protected abstract void OnUnRegistered(Context context, string registrationId);

        protected abstract void OnMessage(Context context, Intent intent);

        protected abstract void OnError(Context context, string errorId);

        protected virtual bool OnRecoverableError(Context context, string errorId)
        {
            return true;
        }

        internal void OnHandleIntent(Intent intent)
        {
            if (intent.Action == RegistrationAction)
            {
                OnRegistered(this, intent.GetStringExtra("registration_id"));
            }
            else
            {
                OnMessage(this, intent);
            }
        }

        // The host side: the push service gives the app of this context its token.
        public static void Register(Context context)
        {
            Broadcast(context, new Intent(RegistrationAction).PutExtra("registration_id", Token));
        }

        // The host side: a push message with this text reaches the app of this context.
        public static void Deliver(Context context, string text)
        {
            Broadcast(context, new Intent(ReceiveAction).PutExtra("message", text));
        }

        // The app's receiver runs the service's work on a worker thread, as an IntentService does.
        private static void Broadcast(Context context, Intent intent)
        {
            var receiverType = context.GetType().Assembly.GetTypes().First(type => !type.IsAbstract && type.BaseType != null
                && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(PushHandlerBroadcastReceiverBase<>));
            var worker = new Thread(() => ((BroadcastReceiver)System.Activator.CreateInstance(receiverType)).OnReceive(context, intent));
            worker.Start();
            worker.Join();
        }
    }
}
