/*
 * Handles GCM events for the app. Registration stores the device token in the backend, and
 * unregistration clears it. Each message's text is first saved in shared preferences. If the
 * engine runs and an activity is showing, the text goes to the backend. Otherwise it is posted as
 * a notification that opens the main screen, or the startup activity when the engine is not
 * running.
 */
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using BackendLibrary;
using BackendLibrary.Backend.Logger;
using Frontend.Activities;
using PushSharp.Client;

namespace Frontend.Helpers
{
	[Service] //Must use the service tag
	public class PushHandlerService : PushHandlerServiceBase
	{
		/// <summary>
		/// A fixed id, so each new notification replaces the one before it.
		/// </summary>
		private const int NotificationId = 2131296256;

		public PushHandlerService() : base(PushHandlerBroadcastReceiver.SENDER_IDS) { }

		public const string KEY = "message";

		//Called when we have registered successfully with the PNS
        protected override void OnRegistered(Context context, string registrationId)
		{
            LpBackend.Instance.SetDeviceToken(registrationId);
		}

		protected override void OnUnRegistered(Context context, string registrationId)
		{
            // Cleared with an empty string rather than null.
            LpBackend.Instance.SetDeviceToken("");
		}

		protected override void OnMessage(Context context, Intent intent)
		{
            var text = "";
            
            // A missing intent, extras bundle or "message" value leaves the text empty, and the
            // empty text is still saved and shown.
            if(intent != null && intent.Extras != null && intent.Extras.Get(KEY) != null)
                text = intent.Extras.Get(KEY).ToString();

            ISharedPreferences prefs = GetSharedPreferences(context.PackageName, FileCreationMode.Private);
            ISharedPreferencesEditor editor = prefs.Edit();
            editor.PutString("last_msg", text);
            // Commit writes synchronously, so last_msg is stored before the notification is
            // scheduled.
            editor.Commit();

            ScheduleNotification(LpPlatformConfiguration.ApplicationName, text);
		}

        protected override bool OnRecoverableError(Context context, string errorId)
		{
			// Logged as a warning, unlike the error level OnError uses, and the base class's
			// return value is passed on.
			LpLogger.LOG_W("GCM Error: " + errorId);
			return base.OnRecoverableError(context, errorId);
		}

		protected override void OnError(Context context, string errorId)
		{
			LpLogger.LOG_E("GCM Error: " + errorId);
		}

        void ScheduleNotification(string title, string message)
        {
            if (LpBackend.IsEngineRunning())
            {
                // The engine is running but no activity is showing, so the message needs a
                // notification to reach the user.
                if (SyvoTia.ActiveActivity == null)
                {
                    CreateNotification(title, message, typeof(MainScreenActivity));
                }
                else
                {
                    LpBackend.Instance.PushMessageReceivedWhileAppOpened(message);
                }
            }
            else
            {
                CreateNotification(title, message, typeof(StartApplication));
            }
        }

        void CreateNotification(string title, string message, System.Type activityToStart)
        {
            var notificationManager = GetSystemService(NotificationService) as NotificationManager;

            var uiIntent = new Intent(this, activityToStart);
            // NewTask is needed to start an activity from a service context; ClearTop closes any
            // activities above the target if it is already in the task.
            uiIntent.AddFlags(ActivityFlags.NewTask);
            uiIntent.AddFlags(ActivityFlags.ClearTop);

            var notification = new Notification(Resource.Drawable.notification, title);
            // AutoCancel removes the notification when it is tapped.
            notification.Flags = NotificationFlags.AutoCancel;
            notification.TickerText = new Java.Lang.String(message);
            notification.SetLatestEventInfo(this, title, message, PendingIntent.GetActivity(this, 0, uiIntent, 0));

            notificationManager.Notify(NotificationId, notification);
        }
	}
}
