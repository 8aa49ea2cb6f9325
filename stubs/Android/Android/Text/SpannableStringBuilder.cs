// Stand-in for the Android host: android.text.SpannableStringBuilder (here a growing SpannableString).
namespace Android.Text
{
    public class SpannableStringBuilder : SpannableString
    {
        public SpannableStringBuilder() : base("")
        {
        }

        public SpannableStringBuilder Append(Java.Lang.ICharSequence text)
        {
            // Spans copy over only from SpannableString here; Android copies them from any
            // Spanned.
            var spanned = text as SpannableString;
            if (spanned != null)
            {
                Spans.AddRange(spanned.Spans.ConvertAll(s => new Span(s.What, s.Start + Text.Length, s.End + Text.Length)));
            }
            Text += text;
            return this;
        }

        public SpannableStringBuilder Append(string text)
        {
            Text += text;
            return this;
        }
    }
}
