// Stand-in for the Android host: Android.Gms.Common.IGooglePlayServicesClientOnConnectionFailedListener.
namespace Android.Gms.Common
{
    public interface IGooglePlayServicesClientOnConnectionFailedListener
    {
        void OnConnectionFailed(ConnectionResult result);
    }
}
