// Stand-in for the Android host: Android.Gms.Maps.CameraUpdate, the camera position it moves to.
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
    public class CameraUpdate : Java.Lang.Object
    {
        internal readonly CameraPosition Position;

        internal CameraUpdate(CameraPosition position)
        {
            Position = position;
        }
    }
}
