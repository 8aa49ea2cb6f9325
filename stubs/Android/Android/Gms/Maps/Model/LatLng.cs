// Stand-in for the Android host: Android.Gms.Maps.Model.LatLng.
namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            // Unlike Google's LatLng, latitude is not clamped and longitude is not wrapped.
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; private set; }

        public double Longitude { get; private set; }
    }
}
