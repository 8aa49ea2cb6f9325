/*
 * Carries one key/value pair for an analytics event. The static strings are the shared key names
 * that the sinks write and match on, and the value stays untyped so each sink converts it itself.
 */
namespace BackendLibrary.Backend.Blackbox
{
	public class AnalyticsOption
	{
		public string Key;
		public object Value;

		public static readonly string Action = "ACTION";
		public static readonly string ScreenType = "SCREEN_TYPE";
		public static readonly string MessageType = "MESSAGE_TYPE";
		public static readonly string HintType = "HINT_TYPE";
		public static readonly string I18NIdentifier = "I18N_IDENTIFIER";
		public static readonly string Text = "TEXT";
		public static readonly string ButtonText = "BUTTON_TEXT";
		public static readonly string CardId = "CARD_ID";

		public AnalyticsOption(string key, object value)
		{
			Key = key;
			Value = value;
		}
	}
}
