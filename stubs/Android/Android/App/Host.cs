// Stand-in for the Android host: the activity manager of one task (back stack, launches, dialogs, toasts, notifications).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    internal static class Host
    {
        internal const string PackageName = "com.syvetor.partner.norvotec";

        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static readonly List<Dialog> Dialogs = new List<Dialog>();
        internal static readonly Dictionary<int, Notification> Notifications = new Dictionary<int, Notification>();
        internal static readonly Context Application = new ContextWrapper();
        private static readonly List<string> Lines = new List<string>();
        private static int _pendingLaunches;

        internal static View Focus { get; set; }

        // Toasts and host: lines since the Device last printed.
        internal static void Say(string line)
        {
            lock (Lines)
            {
                Lines.Add(line);
            }
        }

        internal static List<string> TakeLines()
        {
            lock (Lines)
            {
                var lines = new List<string>(Lines);
                Lines.Clear();
                return lines;
            }
        }

        internal static Activity Top
        {
            get { return Stack.LastOrDefault(a => !a.Finishing); }
        }

        internal static void StartActivity(Intent intent)
        {
            // Implicit intents are only logged here, whereas Android resolves them to a matching
            // activity, possibly in another app, or throws ActivityNotFoundException.
            if (intent.Component == null)
            {
                Bundle extras = intent.Extras;
                Say("host: would open " + intent.Action + (intent.Package != null ? " in " + intent.Package : "") + (intent.Data != null ? " " + intent.Data : intent.MimeType != null ? " " + intent.MimeType : "")
                    + (extras == null ? "" : string.Concat(extras.KeySet().Select(k => " " + k + "=" + extras.Get(k)))));
                return;
            }
            Interlocked.Increment(ref _pendingLaunches);
            Looper.MainLooper.Post(() =>
            {
                Interlocked.Decrement(ref _pendingLaunches);
                Launch(intent);
            }, 0);
        }

        // A finish followed by a launch settles with the launch, so the activity below is not brought back between them.
        internal static void SettleAfterFinish()
        {
            if (_pendingLaunches == 0)
            {
                Settle();
            }
        }

        private static void Launch(Intent intent)
        {
            var attribute = intent.Component.GetCustomAttribute<ActivityAttribute>();
            LaunchMode mode = attribute == null ? 0 : attribute.LaunchMode;
            List<Activity> live = Stack.Where(a => !a.Finishing).ToList();
            Activity existing = live.LastOrDefault(a => a.GetType() == intent.Component);
            // Only one task exists here: a SingleInstance activity that is not on top gets a
            // second instance, unlike Android, which keeps it alone in its own task, and flags
            // other than ClearTop are ignored.
            if (existing != null && (mode == LaunchMode.SingleTask || (intent.Flags & ActivityFlags.ClearTop) != 0 || (mode == LaunchMode.SingleTop && existing == live.Last())))
            {
                foreach (Activity above in live.Skip(live.IndexOf(existing) + 1))
                {
                    above.Finishing = true;
                }
                if (mode != 0)
                {
                    foreach (Activity resumed in Stack.Where(a => a.State == Activity.Resumed))
                    {
                        resumed.Pause();
                    }
                    existing.NewIntent(intent);
                    Settle();
                    return;
                }
                existing.Finishing = true;
            }
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            Stack.Add(activity);
            Settle();
        }

        // Destroys the activity and creates one of its class with its intent in its place, as Activity.recreate does.
        internal static void Recreate(Activity old)
        {
            int index = Stack.IndexOf(old);
            if (index < 0)
            {
                return;
            }
            old.Destroy();
            Dialogs.RemoveAll(d => d.OwnerActivity == old);
            var activity = (Activity)Activator.CreateInstance(old.GetType());
            activity.Intent = old.Intent;
            Stack[index] = activity;
            Settle();
        }

        // Brings the top activity to the front and the others to the back, as after every launch, finish or back.
        internal static void Settle()
        {
            Activity top = Top;
            int count = Stack.Count;
            foreach (Activity activity in Stack.ToList().Where(a => a != top && a.State == Activity.Resumed))
            {
                activity.Pause();
            }
            top?.Resume();
            foreach (Activity activity in Stack.ToList().Where(a => a != top))
            {
                if (activity.Finishing || activity.NoHistory)
                {
                    activity.Finishing = true;
                    activity.Destroy();
                    Stack.Remove(activity);
                    Dialogs.RemoveAll(d => d.OwnerActivity == activity);
                }
                else
                {
                    activity.Stop();
                }
            }
            if (Stack.Count == 0 && count > 0)
            {
                Say("host: app closed");
            }
        }

        // An exception on the main thread ends the app process, as on Android.
        internal static void Crash(Exception e)
        {
            Say("host: app crashed: " + e);
            try
            {
                Android.Runtime.AndroidEnvironment.RaiseUnhandled(e);
            }
            catch (Exception inner)
            {
                Say("host: the crash handler failed: " + inner.Message);
            }
            Stack.Clear();
            Dialogs.Clear();
            Focus = null;
        }
    }
}
