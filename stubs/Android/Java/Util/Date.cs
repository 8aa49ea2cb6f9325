// Stand-in for the Android host: java.util.Date, one moment in local time.
namespace Java.Util
{
    public class Date : Java.Lang.Object
    {
        internal readonly System.DateTime Value;

        internal Date(System.DateTime value)
        {
            Value = value;
        }
    }
}
