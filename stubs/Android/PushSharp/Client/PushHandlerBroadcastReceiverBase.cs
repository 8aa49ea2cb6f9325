// Stand-in for PushSharp.Client's GCM broadcast receiver base: each intent goes to a new service.
using Android.Content;

namespace PushSharp.Client
{
    public abstract class PushHandlerBroadcastReceiverBase<TService> : BroadcastReceiver where TService : PushHandlerServiceBase, new()
    {
        public override void OnReceive(Context context, Intent intent)
        {
            new TService().OnHandleIntent(intent);
        }
    }
}
