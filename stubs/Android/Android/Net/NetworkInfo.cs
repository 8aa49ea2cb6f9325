// Stand-in for the Android host: Android.Net.NetworkInfo.
namespace Android.Net
{
    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(bool connected)
        {
            IsConnected = connected;
        }

        public bool IsConnected { get; private set; }
    }
}
