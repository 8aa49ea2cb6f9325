// Stand-in for the Android host: Android.Gms.Maps.Model.CameraPosition.
namespace Android.Gms.Maps.Model
{
    public class CameraPosition : Java.Lang.Object
    {
        internal CameraPosition(LatLng target, float zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        public LatLng Target { get; private set; }

        public float Zoom { get; private set; }
    }
}
