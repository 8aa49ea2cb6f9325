// Stand-in for the Android host: Android.Gms.Common.IGooglePlayServicesClientConnectionCallbacks.
using Android.OS;

namespace Android.Gms.Common
{
    public interface IGooglePlayServicesClientConnectionCallbacks
    {
        void OnConnected(Bundle connectionHint);

        void OnDisconnected();
    }
}
