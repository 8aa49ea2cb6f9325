// Stand-in for the Android host: android.view.View with the state, tags and events the Device reads and fires.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views.Animations;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        private Dictionary<int, Java.Lang.Object> _tags;

        public View(Context context)
        {
            Context = context;
        }

        internal Context Context { get; private set; }

        internal ViewGroup ParentGroup { get; set; }

        internal int Id { get; set; }

        public ViewStates Visibility { get; set; }

        public bool Enabled { get; set; } = true;

        public bool HorizontalScrollBarEnabled { get; set; }

        public Drawable Background { get; private set; }

        internal int BackgroundResource { get; private set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public int Width
        {
            // Size comes from positive layout parameters or a fixed 720 by 1280 here; Android
            // reports the laid-out size, 0 before layout.
            get { return LayoutParameters != null && LayoutParameters.Width > 0 ? LayoutParameters.Width : 720; }
        }

        public int Height
        {
            get { return LayoutParameters != null && LayoutParameters.Height > 0 ? LayoutParameters.Height : 1280; }
        }

        internal bool HasClick
        {
            get { return Click != null; }
        }

        public event EventHandler Click;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public Java.Lang.Object GetTag(int key)
        {
            Java.Lang.Object tag = null;
            _tags?.TryGetValue(key, out tag);
            return tag;
        }

        public void SetTag(int key, Java.Lang.Object tag)
        {
            (_tags ?? (_tags = new Dictionary<int, Java.Lang.Object>()))[key] = tag;
        }

        public virtual View FindViewById(int id)
        {
            return Id == id ? this : null;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        // Runs the action on the main thread, as Android's View.post does.
        public bool Post(Action action)
        {
            Android.OS.Looper.MainLooper.Post(action, 0);
            return true;
        }

        /// <summary>
        /// Focus moves and true comes back even for a hidden or unfocusable view; Android returns
        /// false when the view cannot take focus.
        /// </summary>
        public bool RequestFocus()
        {
            View old = Host.Focus;
            if (old != this)
            {
                Host.Focus = this;
                old?.FocusChange?.Invoke(old, new FocusChangeEventArgs(false));
                FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            }
            return true;
        }

        // A tap as the Device gives it.
        internal virtual void PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }

        public void ClearAnimation()
        {
        }

        public void StartAnimation(Animation animation)
        {
        }

        /// <summary>
        /// Draws nothing in this stub; Android draws the view into the canvas.
        /// </summary>
        public void Draw(Canvas canvas)
        {
        }

        public void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        public void SetBackgroundDrawable(Drawable drawable)
        {
            Background = drawable;
        }

        public void SetBackgroundResource(int resid)
        {
            BackgroundResource = resid;
            Background = Context.Resources.GetDrawable(resid);
        }

        public void SetLayerType(LayerType layerType, Paint paint)
        {
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public class FocusChangeEventArgs : EventArgs
        {
            internal FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; private set; }
        }
    }
}
