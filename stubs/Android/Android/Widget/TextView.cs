// Stand-in for the Android host: android.widget.TextView (text with watchers, hint, input type, clickable spans).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        private string _text = "";

        internal readonly List<Span> Spans = new List<Span>();

        public TextView(Context context) : base(context)
        {
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? "";
                Spans.Clear();
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }

        public string Hint { get; set; }

        public InputTypes InputType { get; set; }

        public IMovementMethod MovementMethod { get; set; }

        public ITransformationMethod TransformationMethod { get; set; }

        public PaintFlags PaintFlags { get; set; }

        public bool LinksClickable { get; set; } = true;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public void Append(Java.Lang.ICharSequence text)
        {
            int start = _text.Length;
            var spanned = text as SpannableString;
            Text = _text + text;
            if (spanned != null)
            {
                Spans.AddRange(spanned.Spans.ConvertAll(s => new Span(s.What, s.Start + start, s.End + start)));
            }
        }

        public void SetText(string text, BufferType type)
        {
            Text = text;
        }

        /// <summary>
        /// This and the next four setters keep nothing, so line limits, color and size have no
        /// effect and cannot be read back, unlike on Android.
        /// </summary>
        public void SetMaxLines(int maxlines)
        {
        }

        public void SetMinLines(int minlines)
        {
        }

        public void SetSingleLine(bool singleLine)
        {
        }

        public void SetTextColor(Color color)
        {
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
        }

        public enum BufferType
        {
            Normal = 0
        }
    }
}
