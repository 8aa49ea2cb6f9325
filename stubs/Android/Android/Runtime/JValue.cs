// Stand-in for the Android host: Android.Runtime.JValue.
namespace Android.Runtime
{
    public struct JValue
    {
        public JValue(int value)
        {
        }
    }
}
