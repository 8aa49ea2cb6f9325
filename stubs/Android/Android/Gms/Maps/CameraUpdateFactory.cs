// Stand-in for the Android host: Android.Gms.Maps.CameraUpdateFactory.
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
    public class CameraUpdateFactory : Java.Lang.Object
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom)
        {
            return new CameraUpdate(new CameraPosition(latLng, zoom));
        }
    }
}
