// Stand-in for the Android host: Android.Gms.Location.LocationClient with one fixed last known location.
using Android.Content;
using Android.Gms.Common;

namespace Android.Gms.Location
{
    public class LocationClient : Java.Lang.Object
    {
        private readonly IGooglePlayServicesClientConnectionCallbacks _callbacks;
        private bool _connected;

        public LocationClient(Context context, IGooglePlayServicesClientConnectionCallbacks connectionCallbacks, IGooglePlayServicesClientOnConnectionFailedListener connectionFailedListener)
        {
            _callbacks = connectionCallbacks;
        }

        // Only a connected client knows the last location.
        public Android.Locations.Location LastLocation
        {
            get { return _connected ? new Android.Locations.Location("fused") { Latitude = 55.7539, Longitude = 37.6208 } : null; }
        }

        public bool IsConnected
        {
            get { return _connected; }
        }

        public void Connect()
        {
            _connected = true;
            // Called at once on the calling thread, unlike Play services, which connect
            // asynchronously.
            _callbacks.OnConnected(null);
        }

        public void Disconnect()
        {
            _connected = false;
        }
    }
}
