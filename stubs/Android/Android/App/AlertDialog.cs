// Stand-in for the Android host: android.app.AlertDialog with title, message, items, custom view and buttons.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class AlertDialog : Dialog
    {
        internal readonly SortedDictionary<int, Button> Buttons = new SortedDictionary<int, Button>();

        protected AlertDialog(Context context) : base(context)
        {
        }

        internal string Title { get; set; }

        internal string Message { get; set; }

        internal string[] Items { get; set; }

        internal EventHandler<DialogClickEventArgs> ItemClick { get; set; }

        public Button GetButton(int whichButton)
        {
            Button button;
            // Buttons exist here as soon as the builder adds them, while Android returns null
            // until the dialog is shown.
            Buttons.TryGetValue(whichButton, out button);
            return button;
        }

        internal void SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            var button = new Button(Context) { Text = text };
            button.Click += (sender, e) =>
            {
                handler?.Invoke(this, new DialogClickEventArgs(which));
                Dismiss();
            };
            Buttons[which] = button;
        }

        internal void ClickItem(int which)
        {
            ItemClick?.Invoke(this, new DialogClickEventArgs(which));
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog _dialog;

            public Builder(Context context)
            {
                _dialog = new AlertDialog(context);
            }

            public AlertDialog Create()
            {
                // Each call returns the one dialog made in the constructor, whereas Android builds
                // a new dialog on every Create call.
                return _dialog;
            }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.Items = items;
                _dialog.ItemClick = handler;
                return this;
            }

            public Builder SetMessage(string message)
            {
                _dialog.Message = message;
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.SetButton((int)DialogButtonType.Negative, text, handler);
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.SetButton((int)DialogButtonType.Positive, text, handler);
                return this;
            }

            public Builder SetTitle(string title)
            {
                _dialog.Title = title;
                return this;
            }

            public Builder SetView(View view)
            {
                _dialog.SetContentView(view);
                return this;
            }
        }
    }
}
