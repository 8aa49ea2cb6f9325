/*
 * Sends each analytics event to Google Analytics through the EasyTracker instance obtained for
 * SyvoTia.Context on every call. Each method builds one event with a category, action, label and
 * numeric value; the category names an area such as APPLICATION, SCREEN, MESSAGE or HINT, and most
 * values are zero. Only SCREEN_OPENED sets tracker state, the screen name, before sending. The
 * extra options are read only by the screen and custom methods.
 */
using System.Linq;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.Utils.Messages;
using Frontend;
using Google.Analytics.Tracking;
using Java.Lang;

namespace BackendLibrary.Backend.Blackbox
{
	public class GoogleAnalytics : IAnalytics
	{
		public void APPLICATION_OPENED()
		{
			var tracker = EasyTracker.GetInstance(SyvoTia.Context);
			tracker.Send(MapBuilder.CreateEvent("APPLICATION", "OPENED", "", Long.ValueOf(0)).Build());
		}

		public void APPLICATION_CLOSED()
		{
			var tracker = EasyTracker.GetInstance(SyvoTia.Context);
			tracker.Send(MapBuilder.CreateEvent("APPLICATION", "CLOSED", "", Long.ValueOf(0)).Build());
		}

		public void APPLICATION_PAUSED()
		{
			var tracker = EasyTracker.GetInstance(SyvoTia.Context);
			tracker.Send(MapBuilder.CreateEvent("APPLICATION", "PAUSED", "", Long.ValueOf(0)).Build());
		}

		public void APPLICATION_RESUMED()
		{
			var tracker = EasyTracker.GetInstance(SyvoTia.Context);
			tracker.Send(MapBuilder.CreateEvent("APPLICATION", "RESUMED", "", Long.ValueOf(0)).Build());
		}

		public void SCREEN_OPENED(ApplicationScreenType screen, params AnalyticsOption[] analyticsOptions)
		{
			// Takes the first CardId option's value cast to int, or 0 when there is none; a CardId
			// whose value is not a boxed int throws an InvalidCastException.
			var cardId = analyticsOptions.Where(option => option.Key == AnalyticsOption.CardId).Select(option => (int)option.Value).FirstOrDefault();
			var tracker = EasyTracker.GetInstance(SyvoTia.Context);
			// The screen name is set on the tracker before the app view is sent, so that hit is
			// attributed to this screen; it stays set for later hits from this tracker.
			tracker.Set(Fields.ScreenName, screen.ToString());
			tracker.Send(MapBuilder.CreateAppView().Build());
			tracker.Send(MapBuilder.CreateEvent("SCREEN", "OPENED", screen.ToString(), Long.ValueOf(cardId)).Build());
		}

		public void SCREEN_CLOSED(ApplicationScreenType screen, params AnalyticsOption[] options)
		{
			var cardId = options.Where(option => option.Key == AnalyticsOption.CardId).Select(option => (int)option.Value).FirstOrDefault();
			var tracker = EasyTracker.GetInstance(SyvoTia.Context);
			tracker.Send(MapBuilder.CreateEvent("SCREEN", "CLOSED", screen.ToString(), Long.ValueOf(cardId)).Build());
		}

		public void MESSAGE_OPENED(MessageLogicType type, params AnalyticsOption[] options)
		{
			var tracker = EasyTracker.GetInstance(SyvoTia.Context);
			tracker.Send(MapBuilder.CreateEvent("MESSAGE", "OPENED", type.ToString(), Long.ValueOf(0)).Build());
		}

		public void MESSAGE_CLOSED(MessageLogicType type, params AnalyticsOption[] options)
		{
			var tracker = EasyTracker.GetInstance(SyvoTia.Context);
			tracker.Send(MapBuilder.CreateEvent("MESSAGE", "CLOSED", type.ToString(), Long.ValueOf(0)).Build());
		}

		public void MESSAGE_BUTTON_CLICKED(MessageLogicType type, string i18NIdentifier, params AnalyticsOption[] options)
		{
			var tracker = EasyTracker.GetInstance(SyvoTia.Context);
			// The label joins the message type name and the identifier; for example, a type named
			// X with identifier "ok" gives "X_ok".
			tracker.Send(MapBuilder.CreateEvent("MESSAGE", "BUTTON_CLICKED", type + "_" + i18NIdentifier, Long.ValueOf(0)).Build());
		}

		public void BUTTON_PRESSED(ApplicationScreenType screen, string i18NIdentifier, params AnalyticsOption[] options)
		{
			var tracker = EasyTracker.GetInstance(SyvoTia.Context);
			tracker.Send(MapBuilder.CreateEvent("SCREEN", "BUTTON_PRESSED", screen + "_" + i18NIdentifier, Long.ValueOf(0)).Build());
		}

		public void MAIN_SCREEN_CARD_PRESSED(Card card, params AnalyticsOption[] options)
		{
			var tracker = EasyTracker.GetInstance(SyvoTia.Context);
			// The card's preview text is the label and its id is the event value, so the id is
			// sent as a number rather than in the text.
			tracker.Send(MapBuilder.CreateEvent("SCREEN", "CARD_PRESSED", card.PreviewText, Long.ValueOf(card.Id)).Build());
		}

		public void HINT_OPENED(HintType hint)
		{
			var tracker = EasyTracker.GetInstance(SyvoTia.Context);
			tracker.Send(MapBuilder.CreateEvent("HINT", "OPENED", hint.ToString(), Long.ValueOf(0)).Build());
		}

		public void HINT_CLOSED(HintType hint)
		{
			var tracker = EasyTracker.GetInstance(SyvoTia.Context);
			tracker.Send(MapBuilder.CreateEvent("HINT", "CLOSED", hint.ToString(), Long.ValueOf(0)).Build());
		}

		public void CUSTOM_EVENT(string eventKey, params AnalyticsOption[] options)
		{
			var category = "";
			var action = "";

			// One option fills the category from its value; two options fill the category from the
			// first value and the action from the second. Any other count sends both as empty
			// strings.
			if (options.Length == 1)
			{
				// A null option value throws here.
				category = options[0].Value.ToString();
			}

			if (options.Length == 2)
			{
				category = options[0].Value.ToString();
				action = options[1].Value.ToString();
			}

			var tracker = EasyTracker.GetInstance(SyvoTia.Context);
			// By position, the event key becomes Google's category, the local category becomes its
			// action, and the local action becomes its label.
			tracker.Send(MapBuilder.CreateEvent(eventKey, category, action, Long.ValueOf(0)).Build());
		}
	}
}
