// Stand-in for the Android host: Android.Gms.Maps.MapView, the view that shows one GoogleMap.
using Android.Content;
using Android.Views;

namespace Android.Gms.Maps
{
    public class MapView : View
    {
        public MapView(Context context) : base(context)
        {
        }

        public GoogleMap Map { get; } = new GoogleMap();
    }
}
