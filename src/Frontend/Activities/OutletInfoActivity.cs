/*
 * Shows an outlet's details from intent extras (name, address, metro stations, phone numbers the
 * user can tap, opening hours) and offers directions from the device's last known position to the
 * outlet. OnCreate reads the extras, reveals only the table rows whose data is present, and
 * creates a Play Services LocationClient. OnStart connects that client and OnStop disconnects it,
 * so it can report a location only while the activity is started. DoNavigate, wired to the single
 * button, reads the client's last location and builds a maps URL with both coordinate pairs
 * written in invariant culture. Each phone number is wrapped in a CallSpan whose click hands its
 * dialled number to LpBackend.Instance.Frontend.MakeCall.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Gms.Common;
using Android.Gms.Location;
using Android.Locations;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary.Utils.i18n;
using Android.Content;

namespace Frontend.Activities
{
	[Activity(Theme = "@style/Theme.LP", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class OutletInfoActivity : BaseActivity, IGooglePlayServicesClientConnectionCallbacks, IGooglePlayServicesClientOnConnectionFailedListener
	{
		/// <summary>
		/// Created in OnCreate and connected only between OnStart and OnStop; DoNavigate checks
		/// IsConnected before it reads a location.
		/// </summary>
		private LocationClient _locationClient;

		private PosOnMapCard _card;
		private double _latitude;
		private double _longitude;
		private string _address;
		private string _name;
		private List<Phone> _phones;
		private Collection<string> _metroStations;
		private string _openingHours;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);		
			SetContentView(Resource.Layout.outlet_info_activity);

			// The as-cast leaves _card null when the card found for CARD_ID is not a PosOnMapCard.
			_card = LpBackend.Instance.GetCard(Intent.GetIntExtra("CARD_ID", -1)) as PosOnMapCard;

			// A missing coordinate extra reads as 0, and that 0 goes unchanged into the
			// destination of the directions URL.
			_latitude = Intent.GetDoubleExtra("OUTLET_LATITUDE", 0);
			_longitude = Intent.GetDoubleExtra("OUTLET_LONGITUDE", 0);
			_name = Intent.GetStringExtra("OUTLET_NAME");
			_address = Intent.GetStringExtra("OUTLET_ADRESS");
			// Each phone extra is "shown|dialled": the part before the first '|' is displayed, the
			// part after it is what gets called. An entry without '|' is dialled as shown, and a
			// missing extra list gives no phones.
			_phones = new List<Phone>((Intent.GetStringArrayListExtra("OUTLET_PHONES") ?? new List<string>()).Select(str =>
		    {
				// For "A|B|C" the entry shows "A" and dials "B"; text after a second '|' is
				// ignored.
				var phoneToShow = str.Split('|')[0];
				return new Phone(phoneToShow, str.Contains("|") ? str.Split('|')[1] : phoneToShow);
		    }));
			// A null extra becomes an empty collection, so the metro row then stays as the layout
			// left it.
			_metroStations = new Collection<string>(Intent.GetStringArrayListExtra("OUTLET_METRO_STATIONS") ?? new List<string>());
			_openingHours = Intent.GetStringExtra("OUTLET_OPENING_HOURS");

			// The name is the only field with no row to reveal. Each later block makes its
			// TableRow visible only when its value exists, so rows for absent data keep the
			// layout's visibility.
			if (_name != null)
			{
				FindViewById<TextView>(Resource.Id.outlet_info_screen__name_textview).Text = _name;
			}

			if (_address != null)
			{
				FindViewById<TableRow>(Resource.Id.outlet_info_screen__address_row).Visibility = ViewStates.Visible;
				FindViewById<TextView>(Resource.Id.outlet_info_screen__address_textview_header).Text = I18N.ADDRESS;
				FindViewById<TextView>(Resource.Id.outlet_info_screen__address_textview).Text = _address;
			}

			if (_metroStations != null && _metroStations.Count > 0)
			{
				FindViewById<TableRow>(Resource.Id.outlet_info_screen__metro_station_row).Visibility = ViewStates.Visible;
				// Each station is followed by a newline, so the stations "A" and "B" give
				// "A\nB\n", with a trailing line break.
				var metroStationsStr = _metroStations.Aggregate("", (current, metroStation) => current + (metroStation + "\n"));
				FindViewById<TextView>(Resource.Id.outlet_info_screen__metro_station_textview).Text = metroStationsStr;
				FindViewById<TextView>(Resource.Id.outlet_info_screen__metro_station_textview_header).Text = I18N.METRO_STATIONS;
			}

			if (_phones != null && _phones.Count > 0)
			{
				var textview = FindViewById<TextView>(Resource.Id.outlet_info_screen__phone_textview);
				FindViewById<TableRow>(Resource.Id.outlet_info_screen__phone_row).Visibility = ViewStates.Visible;
				var stringBuilder = new SpannableStringBuilder();
				foreach (var phone in _phones)
				{
					var spannableString = new SpannableString(phone.PhoneToShow);
					// The span covers the whole shown text, and ExclusiveExclusive keeps it from
					// spreading onto the newline appended after it.
					spannableString.SetSpan(new CallSpan(phone.PhoneToCall), 0, phone.PhoneToShow.Length, SpanTypes.ExclusiveExclusive);
					spannableString.SetSpan(new ForegroundColorSpan(Resources.GetColor(Resource.Color.orange)), 0, phone.PhoneToShow.Length, SpanTypes.ExclusiveExclusive);
					stringBuilder.Append(spannableString);
					stringBuilder.Append("\n");
				}

				// Clicks reach a ClickableSpan only when the TextView has a LinkMovementMethod.
				// One is installed unless the view already has one or has LinksClickable turned
				// off.
				IMovementMethod movementMethod = textview.MovementMethod;
				if (movementMethod == null || !(movementMethod is LinkMovementMethod))
				{
					if (textview.LinksClickable)
					{
						textview.MovementMethod = LinkMovementMethod.Instance;
					}
				}
				// Append adds to any text the view already holds instead of replacing it.
				textview.Append(stringBuilder);

				FindViewById<TextView>(Resource.Id.outlet_info_screen__phone_textview_header).Text = I18N.PHONE;
			}

			if (_openingHours != null)
			{
				FindViewById<TableRow>(Resource.Id.outlet_info_screen__opening_hours_row).Visibility = ViewStates.Visible;
				FindViewById<TextView>(Resource.Id.outlet_info_screen__opening_hours_textview).Text = _openingHours;
				FindViewById<TextView>(Resource.Id.outlet_info_screen__opening_hours_textview_header).Text = I18N.OPENING_HOURS;
			}

			// The activity serves as context, connection callback and failure listener; the client
			// stays unconnected until OnStart.
			_locationClient = new LocationClient(this, this, this);

			SetOnlyOneButton(I18N.GET_DIRECTIONS, DoNavigate);
		}

		public override void OnBackPressed()
		{
			base.OnBackPressed();
		}

		private void DoNavigate(object sender, EventArgs eventArgs)
		{
			// LastLocation is only the last known fix, with no fresh request. It is null when no
			// fix exists; a client that isn't connected yet, or failed to, has none either.
			Android.Locations.Location lastLocation = _locationClient.IsConnected ? _locationClient.LastLocation : null;

			if (lastLocation == null)
			{
				ApplicationMessage.CreateOkMessage(MessageLogicType.SorryFunctionUnvailable, I18N.CANT_DETERMINE_LOCATION_CHECK_SETTINGS);
				return;
			}

			// Invariant culture keeps the decimal separator a dot, for example 55.75 rather than
			// 55,75 under a comma locale, which would run into the comma between latitude and
			// longitude. saddr is the device position and daddr is the outlet.
			SyvoTia.OpenUrl("http://maps.google.com/maps?saddr="+lastLocation.Latitude.ToString(CultureInfo.InvariantCulture)+","+lastLocation.Longitude.ToString(CultureInfo.InvariantCulture)+"&daddr="+_latitude.ToString(CultureInfo.InvariantCulture)+","+_longitude.ToString(CultureInfo.InvariantCulture));
		}

		protected override void OnStart()
		{
			base.OnStart();
			_locationClient.Connect();
		}

		protected override void OnStop()
		{
			// The client is released before base.OnStop while the activity is stopped; OnStart
			// connects it again when the activity returns.
			_locationClient.Disconnect();
			base.OnStop();
		}

		/// <summary>
		/// DoNavigate reads the connection state on demand through IsConnected, so the connect and
		/// disconnect callbacks have nothing to do.
		/// </summary>
		public void OnConnected(Bundle p0)
		{
			
		}

		public void OnDisconnected()
		{
			
		}

		/// <summary>
		/// A failed connection only logs a warning; DoNavigate then finds the client unconnected
		/// and shows the location-unavailable message.
		/// </summary>
		public void OnConnectionFailed(ConnectionResult p0)
		{
			LpLogger.LOG_W("Connection with Google Play Services failed");
		}
	}

	/// <summary>
	/// Clickable span that keeps the number to dial apart from the displayed text and asks the
	/// backend to call that number when clicked.
	/// </summary>
	class CallSpan : ClickableSpan
	{
		readonly string _phoneToCall;

		public CallSpan(string phoneToCall)
		{
			_phoneToCall = phoneToCall;
		}

		public override void OnClick(View widget)
		{
			LpBackend.Instance.Frontend.MakeCall(_phoneToCall);
		}
	}
}
