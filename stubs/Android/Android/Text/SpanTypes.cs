// Stand-in for the Android host: Spanned.SPAN_* flags.
namespace Android.Text
{
    public enum SpanTypes
    {
        ExclusiveExclusive = 33
    }
}
