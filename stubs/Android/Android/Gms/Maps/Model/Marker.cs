// Stand-in for the Android host: Android.Gms.Maps.Model.Marker.
namespace Android.Gms.Maps.Model
{
    public class Marker : Java.Lang.Object
    {
        internal Marker(string id, MarkerOptions options)
        {
            Id = id;
            Position = options.Position;
            Title = options.Title;
        }

        public string Id { get; private set; }

        public LatLng Position { get; private set; }

        public string Title { get; private set; }
    }
}
