using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards;
using Frontend.Helpers;

namespace Frontend.Activities
{
    /// <summary>
    /// A map with one marker for each outlet of the card. A marker tap opens its info window, and
    /// a tap on that opens the outlet's screen.
    /// </summary>
    [Activity(Theme = "@style/Theme.LP", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MapWithMarkersActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.MapWithMarkers);

            var card = LpBackend.Instance.GetCard(Intent.GetIntExtra("CARD_ID", -1)) as PosOnMapCard;
            var map = FindViewById<MapView>(Resource.Id.mapWithMarkersMap).Map;
            map.SetInfoWindowAdapter(new MapsMarkerInfoAdapter());

            // Markers are told apart by their Id.
            var outlets = new Dictionary<string, Outlet>();
            foreach (var outlet in card.Outlets)
            {
                var marker = map.AddMarker(new MarkerOptions().SetPosition(new LatLng(outlet.Latitude, outlet.Longitude)).SetTitle(outlet.Name));
                outlets[marker.Id] = outlet;
            }
            map.InfoWindowClick += (sender, args) => LpBackend.Instance.Frontend.ShowPosOnMapOutletScreen(outlets[args.Marker.Id], card);

            var first = card.Outlets.First();
            map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(first.Latitude, first.Longitude), 12));
        }
    }
}
