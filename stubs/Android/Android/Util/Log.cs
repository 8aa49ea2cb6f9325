// Stand-in for the Android host: Android.Util.Log, written to the debug output as logcat would keep it.
namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg)
        {
            System.Diagnostics.Debug.WriteLine(tag + ": " + msg);
            return msg.Length;
        }
    }
}
