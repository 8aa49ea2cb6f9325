/*
 * Supplies a map marker's info window body, inflated from info_view_marker and labelled with the
 * marker's title. GetInfoWindow returns null, so the map keeps its default window frame and asks
 * GetInfoContents for the content.
 */
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Views;
using Android.Widget;
using Frontend;

namespace Frontend.Helpers
{
    class MapsMarkerInfoAdapter : Java.Lang.Object, GoogleMap.IInfoWindowAdapter
    {
        public View GetInfoContents(Marker p0)
        {
            LayoutInflater inflater = (LayoutInflater)SyvoTia.Context.GetSystemService(Android.Content.Context.LayoutInflaterService);
            // Inflated without a parent each time a window is shown.
            View customInfoWindow = inflater.Inflate(Resource.Layout.info_view_marker, null);
            // The label shows the marker's title; null becomes an empty string.
            customInfoWindow.FindViewById<TextView>(Resource.Id.map_info_label).Text = p0.Title ?? "";
            return customInfoWindow;
        }

        public View GetInfoWindow(Marker p0)
        {
            return null;
        }
    }
}
