// Stand-in for the Android host: Android.Gms.Maps.Model.MarkerOptions.
namespace Android.Gms.Maps.Model
{
    public class MarkerOptions : Java.Lang.Object
    {
        internal LatLng Position;
        internal string Title;

        public MarkerOptions SetPosition(LatLng position)
        {
            Position = position;
            return this;
        }

        public MarkerOptions SetTitle(string title)
        {
            Title = title;
            return this;
        }
    }
}
