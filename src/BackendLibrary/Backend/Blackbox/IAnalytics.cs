/*
 * Declares the analytics events the app reports: the application's lifecycle, screens opening and
 * closing, messages and their buttons, button presses on a screen, main-screen card presses, hints
 * and custom events keyed by a string. Most events take AnalyticsOption extras through params, so
 * callers may pass none; the four application events and the two hint events take no extras.
 */
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.Utils.Messages;

namespace BackendLibrary.Backend.Blackbox
{
	/// <summary>
	/// The analytics events; Analytics passes each on to the black box and the web tracker.
	/// </summary>
	public interface IAnalytics
	{
		void APPLICATION_OPENED();
		void APPLICATION_CLOSED();
		void APPLICATION_PAUSED();
		void APPLICATION_RESUMED();
		void SCREEN_OPENED(ApplicationScreenType screen, params AnalyticsOption[] options);
		void SCREEN_CLOSED(ApplicationScreenType screen, params AnalyticsOption[] options);
		void MESSAGE_OPENED(MessageLogicType type, params AnalyticsOption[] options);
		void MESSAGE_CLOSED(MessageLogicType type, params AnalyticsOption[] options);
		/// <summary>
		/// A message button is named by its i18NIdentifier string.
		/// </summary>
		void MESSAGE_BUTTON_CLICKED(MessageLogicType type, string i18NIdentifier, params AnalyticsOption[] options);
		void BUTTON_PRESSED(ApplicationScreenType screen, string i18NIdentifier, params AnalyticsOption[] options);
		void MAIN_SCREEN_CARD_PRESSED(Card card, params AnalyticsOption[] options);
		void HINT_OPENED(HintType hint);
		void HINT_CLOSED(HintType hint);
		void CUSTOM_EVENT(string eventKey, params AnalyticsOption[] options);
	}
}
