// Stand-in for the Android host: java.lang.Long.
namespace Java.Lang
{
    public sealed class Long : Object
    {
        // Java reads the system property of that name; no system properties are set here.
        public static Long GetLong(string name)
        {
            return null;
        }
    }
}
