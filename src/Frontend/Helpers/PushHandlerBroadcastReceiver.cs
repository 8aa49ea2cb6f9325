/*
 * Registers a broadcast receiver for GCM registration, message and retry intents, which the
 * generic base class passes to PushHandlerService. The SEND permission limits which senders may
 * deliver them.
 */
using Android.App;
using Android.Content;
using Android.OS;
using PushSharp.Client;

namespace Frontend.Helpers
{
	[IntentFilter(new[] { "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new[] { "com.syvetor.partner.norvotec" })]
    [IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new[] { "com.syvetor.partner.norvotec" })]
	[IntentFilter(new[] { "com.google.android.gcm.intent.RETRY" }, Categories = new[] { "com.syvetor.partner.norvotec" })]
	[BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND")]
	public class PushHandlerBroadcastReceiver : PushHandlerBroadcastReceiverBase<PushHandlerService>
	{
		public const string TAG = "PushSharp-GCM";

		// Read by the PushHandlerService constructor as the sender ids to register with.
		public static string[] SENDER_IDS = new[] { "YOUR_GCM_SENDER_ID" };
	}
}
