// Stand-in for the Android host: android.text.SpannableString, text with spans.
using System.Collections.Generic;

namespace Android.Text
{
    public class SpannableString : Java.Lang.Object, ISpanned
    {
        internal string Text;

        internal readonly List<Span> Spans = new List<Span>();

        public SpannableString(string source)
        {
            Text = source ?? "";
        }

        /// <summary>
        /// Flags are ignored and bounds unchecked here; Android throws for a range outside the
        /// text.
        /// </summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            Spans.Add(new Span(what, start, end));
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
