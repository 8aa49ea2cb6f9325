// Stand-in for the Android host: android.app.Activity, driven through its lifecycle by the Host on the main thread.
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        internal const int Created = 1;
        internal const int Started = 2;
        internal const int Resumed = 3;
        internal const int Destroyed = 4;

        public Activity()
        {
            Window = new Window(this);
        }

        internal int State { get; private set; }

        internal bool Finishing { get; set; }

        internal bool NoHistory
        {
            get
            {
                var attribute = GetType().GetCustomAttribute<ActivityAttribute>();
                return attribute != null && attribute.NoHistory;
            }
        }

        public Intent Intent { get; set; }

        public Window Window { get; private set; }

        public IWindowManager WindowManager
        {
            get { return Android.Views.WindowManager.Instance; }
        }

        public LayoutInflater LayoutInflater
        {
            get { return new LayoutInflater(this); }
        }

        public bool IsTaskRoot
        {
            get { return Host.Stack.FirstOrDefault(a => !a.Finishing) == this; }
        }

        public int TaskId
        {
            // Always 1 in this stub, whereas Android gives the id of the task the activity
            // actually belongs to.
            get { return 1; }
        }

        public View FindViewById(int id)
        {
            return Window.Content?.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public void SetContentView(int layoutResID)
        {
            SetContentView(LayoutInflater.Inflate(layoutResID, null));
        }

        public void SetContentView(View view)
        {
            Window.Content = view;
        }

        public void Finish()
        {
            Finishing = true;
            Looper.MainLooper.Post(Host.SettleAfterFinish, 0);
        }

        public void Recreate()
        {
            Looper.MainLooper.Post(() => Host.Recreate(this), 0);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            // The request code is dropped and no result is ever delivered, unlike Android, which
            // later calls onActivityResult on this activity.
            StartActivity(intent);
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState)
        {
        }

        protected virtual void OnUserLeaveHint()
        {
        }

        // Moves a new, stopped or paused activity to resumed; a Finish() on the way stops it there.
        internal void Resume()
        {
            if (State == 0)
            {
                // The saved state is always null here, even after Recreate, whereas Android passes
                // the bundle filled by onSaveInstanceState to the new instance.
                OnCreate(null);
                State = Created;
            }
            if (State == Created && !Finishing)
            {
                OnStart();
                State = Started;
            }
            if (State == Started && !Finishing)
            {
                OnResume();
                State = Resumed;
            }
        }

        internal void Pause()
        {
            if (State == Resumed)
            {
                OnPause();
                State = Started;
            }
        }

        internal void Stop()
        {
            Pause();
            if (State == Started)
            {
                if (!Finishing)
                {
                    OnSaveInstanceState(new Bundle());
                }
                OnStop();
                State = Created;
            }
        }

        internal void Destroy()
        {
            Stop();
            if (State == Created)
            {
                OnDestroy();
            }
            State = Destroyed;
            if (Host.Focus != null && Host.Focus.Context == this)
            {
                Host.Focus = null;
            }
        }

        internal void NewIntent(Intent intent)
        {
            OnNewIntent(intent);
        }
    }
}
