// Stand-in for the Android host: Android.Gms.Maps.GoogleMap keeping its markers and camera; the Device taps them.
using System;
using System.Collections.Generic;
using Android.Gms.Maps.Model;
using Android.Views;

namespace Android.Gms.Maps
{
    public class GoogleMap : Java.Lang.Object
    {
        private IInfoWindowAdapter _infoWindowAdapter;

        public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;

        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), 2);

        // The Device's side: the markers to list, then a tap on one opens its info window and a tap there clicks it.
        public List<Marker> Markers { get; } = new List<Marker>();

        public Marker InfoWindowMarker { get; private set; }

        public View InfoWindow { get; private set; }

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker("m" + Markers.Count, options);
            Markers.Add(marker);
            return marker;
        }

        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter)
        {
            _infoWindowAdapter = adapter;
        }

        public void MoveCamera(CameraUpdate update)
        {
            CameraPosition = update.Position;
        }

        // The adapter's whole window, else its contents, else (null) the default window with the title.
        public void TapMarker(Marker marker)
        {
            InfoWindowMarker = marker;
            InfoWindow = _infoWindowAdapter == null ? null : _infoWindowAdapter.GetInfoWindow(marker) ?? _infoWindowAdapter.GetInfoContents(marker);
        }

        public void TapInfoWindow()
        {
            InfoWindowClick?.Invoke(this, new InfoWindowClickEventArgs(InfoWindowMarker));
        }

        public interface IInfoWindowAdapter
        {
            View GetInfoContents(Marker marker);

            View GetInfoWindow(Marker marker);
        }

        public class InfoWindowClickEventArgs : EventArgs
        {
            internal InfoWindowClickEventArgs(Marker marker)
            {
                Marker = marker;
            }

            public Marker Marker { get; private set; }
        }
    }
}
