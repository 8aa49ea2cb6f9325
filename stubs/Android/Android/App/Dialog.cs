// Stand-in for the Android host: android.app.Dialog, shown to the Device over its owner activity.
using System;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Dialog(Context context)
        {
            Context = context;
            OwnerActivity = context as Activity;
            Window = new Window(context);
        }

        internal Context Context { get; private set; }

        internal bool Cancelable { get; set; } = true;

        internal bool Showing { get; private set; }

        internal Action Dismissed;

        public Activity OwnerActivity { get; set; }

        public Window Window { get; private set; }

        public event EventHandler CancelEvent;

        public event EventHandler DismissEvent;

        public event EventHandler ShowEvent;

        internal void SetContentView(View view)
        {
            Window.Content = view;
        }

        public View FindViewById(int id)
        {
            return Window.Content?.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public void Show()
        {
            // Shows even after the owner activity has finished, where Android throws
            // WindowManager.BadTokenException.
            if (Showing)
            {
                return;
            }
            Showing = true;
            Host.Dialogs.Add(this);
            Looper.MainLooper.Post(() => ShowEvent?.Invoke(this, EventArgs.Empty), 0);
        }

        // Safe from any thread, as on Android.
        public void Dismiss()
        {
            if (!Looper.MainLooper.IsCurrent)
            {
                Looper.MainLooper.Post(Dismiss, 0);
                return;
            }
            if (!Showing)
            {
                return;
            }
            Showing = false;
            Host.Dialogs.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
            Dismissed?.Invoke();
        }

        public void Cancel()
        {
            if (!Looper.MainLooper.IsCurrent)
            {
                Looper.MainLooper.Post(Cancel, 0);
                return;
            }
            if (Showing)
            {
                CancelEvent?.Invoke(this, EventArgs.Empty);
            }
            Dismiss();
        }
    }
}
