/*
 * A splash screen with a progress bar that acts on one-shot flags in its launching intent. The
 * start flag clears notifications and runs the backend's start-up, the exit flag closes the
 * application and finishes, and the restart flag only clears notifications. With no flag, and on
 * Back or when the user leaves, it reports the application closed unless
 * PreventQuitingOnMinimazeDailogIsShowingNow is set. The backend drives the progress bar through
 * OnProgressBarUpdated.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.Exceptions;
using ProgressBar = Android.Widget.ProgressBar;

namespace Frontend.Activities
{
    [Activity(Theme = "@style/Theme.LP", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class StartActivity : BaseActivity
	{
	    private ProgressBar _progressBar;

        protected override void OnCreate(Bundle sis)
	    {
            base.OnCreate(sis);
            SyvoTia.Context = this;
            SetContentView(Resource.Layout.SplashScreen);
		    Window.AddFlags(WindowManagerFlags.KeepScreenOn);
		    _progressBar = (ProgressBar)FindViewById(Resource.Id.progress_bar);
        }

	    protected override void OnStart()
	    {
	        SyvoTia.LogTasksAndBackStackStatistics(this, "OnStart()");
	        base.OnStart();
	        try
	        {
	            // Each flag is removed once handled, so a later OnStart on the same intent takes
	            // the last branch and closes the application.
	            if (Intent.GetBooleanExtra("FLAG_START_APPLICATION", false))
	            {
	                Intent.RemoveExtra("FLAG_START_APPLICATION");
	                CancellUnwatchedNotifications();
	                LpBackend.Instance.OnApplicationStarted();
	            }
	            else if (Intent.GetBooleanExtra("FLAG_EXIT_APPLICATION", false))
	            {
	                Intent.RemoveExtra("FLAG_EXIT_APPLICATION");
	                LpBackend.Instance.OnApplicationClosed();
	                Finish();
	            }
	            else if (Intent.GetBooleanExtra("FLAG_RESTART_APPLICATION", false))
	            {
	                Intent.RemoveExtra("FLAG_RESTART_APPLICATION");
	                CancellUnwatchedNotifications();
	            }
	            else
	            {
	                // While that dialog is showing, the activity stays open.
	                if (PreventQuitingOnMinimazeDailogIsShowingNow)
	                    return;
	                LpBackend.Instance.OnApplicationClosed();
	                Finish();
	            }
	        }
	        catch (Exception exc)
	        {
	            // Any exception from these steps goes to LpUnhandledExceptionHandler with no
	            // sender.
	            LpUnhandledExceptionHandler.StartLpUnhandledExceptionHandler(null, exc.Source, exc.ToString());
	        }
	    }

	    protected override void OnResume()
	    {
	        var name = typeof(MainScreenActivity).Name;
	        var namespase = typeof(MainScreenActivity).Namespace;
	        // The expected value is the lowercased namespace plus the type name as written; a
	        // namespace of Frontend.Activities would give frontend.activities.MainScreenActivity.
	        // On a match, this screen runs its Back handling.
	        if (SyvoTia.ActiveActivity.Equals(namespase.ToLower() + "." + name))
                OnBackPressed();
	        base.OnResume();
	    }


	    protected override void OnProgressBarUpdated(int progressValue)
	    {
	        _progressBar.Progress = progressValue;
	    }

        public override void OnBackPressed()
        {
            if (!PreventQuitingOnMinimazeDailogIsShowingNow)
            {
                LpBackend.Instance.OnApplicationClosed();
                base.OnBackPressed();
            }
        }

        protected override void OnUserLeaveHint()
        {
            // Leaving the app, for example with the Home key, is handled like Back and so closes
            // the application.
            OnBackPressed();
        }

	    protected override void OnNewIntent(Intent intent)
	    {
	        base.OnNewIntent(intent);

	    }

	}
}
