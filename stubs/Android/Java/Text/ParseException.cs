// Stand-in for the Android host: java.text.ParseException.
namespace Java.Text
{
    public class ParseException : Java.Lang.Throwable
    {
        public ParseException(string detailMessage, int location) : base(detailMessage)
        {
        }
    }
}
