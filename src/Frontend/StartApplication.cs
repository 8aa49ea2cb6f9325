/*
 * The launcher activity, which prepares the application and hands over to StartActivity. OnCreate
 * registers Java-to-managed type mappings for InputFilter and CharSequence. Each OnResume sets
 * SyvoTia.Context, initializes LpBackend with a new LpPlatformConfiguration and SyvoTia,
 * subscribes the unhandled-exception handler and starts StartActivity with FLAG_START_APPLICATION.
 * Because of NoHistory, this activity is dropped from the back stack once it is left.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using BackendLibrary;
using BackendLibrary.Backend.Exceptions;
using Java.Lang;

namespace Frontend
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, MainLauncher = true, NoHistory = true, Label = "Harbor Lounge")]
    public class StartApplication : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SyvoTia.Context = this;
            SetContentView(Resource.Layout.SplashScreen);
            global::Android.Runtime.TypeManager.RegisterType("android/text/InputFilter", typeof(global::Android.Text.IInputFilter)); 
		    global::Android.Runtime.TypeManager.RegisterType("java/lang/CharSequence", typeof(global::Java.Lang.ICharSequence));
        }

        protected override void OnResume()
        {
            base.OnResume();
            SyvoTia.Context = this;
            // Runs on every resume. The context is set first because LpPlatformConfiguration
            // members read SyvoTia.Context.
            LpBackend.Initialize(new LpPlatformConfiguration(), new SyvoTia());

            Intent intent = new Intent(this, typeof (Frontend.Activities.StartActivity));
            intent.PutExtra("FLAG_START_APPLICATION", true);
            // Added on every resume, once: a subscription of an earlier resume is removed first.
            AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironmentOnUnhandledExceptionRaiser;
            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironmentOnUnhandledExceptionRaiser;
            StartActivity(intent);
        }

        private static void AndroidEnvironmentOnUnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs raiseThrowableEventArgs)
        {
            // The handler removes itself before reporting, so only the first unhandled exception
            // after a resume is forwarded.
            AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironmentOnUnhandledExceptionRaiser;
            LpUnhandledExceptionHandler.StartLpUnhandledExceptionHandler(sender, raiseThrowableEventArgs.Exception.Source, raiseThrowableEventArgs.Exception.ToString());
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
        }
    }
}
