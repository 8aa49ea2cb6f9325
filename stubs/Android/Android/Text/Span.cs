// Stand-in for the Android host: one span (a markup object over a range of text).
namespace Android.Text
{
    internal class Span
    {
        internal Span(Java.Lang.Object what, int start, int end)
        {
            What = what;
            Start = start;
            End = end;
        }

        internal Java.Lang.Object What { get; private set; }

        internal int Start { get; private set; }

        internal int End { get; private set; }
    }
}
