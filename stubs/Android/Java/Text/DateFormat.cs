// Stand-in for the Android host: java.text.DateFormat.
namespace Java.Text
{
    public abstract class DateFormat : Java.Lang.Object
    {
        public abstract Java.Util.Date Parse(string source);
    }
}
