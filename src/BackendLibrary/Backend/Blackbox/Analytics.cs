/*
 * Sends each analytics event to two sinks: a black-box recorder, reached only while the
 * "blackbox-enabled" feature is active, and a Google Analytics sender, reached on every call.
 * Every public method has the same shape. It checks the flag on each call rather than once, so
 * switching the feature at run time takes effect on the next event. Both sink calls share one try
 * block, so an exception from the black-box call skips the Google call for that event, and any
 * exception is logged as a warning instead of reaching the caller.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.Utils.Messages;
using System;

namespace BackendLibrary.Backend.Blackbox
{
	public class Analytics : IAnalytics
	{
		/// <summary>
		/// Set by the constructor and readonly afterwards; the same instance receives every event
		/// while the feature flag is on.
		/// </summary>
		public readonly BlackBoxAnalytics BlackBoxAnalytics;
		public readonly GoogleAnalytics GoogleAnalytics;

		/// <summary>
		/// Neither sink argument is checked, so a null sink shows up later as an exception inside
		/// an event method, where the catch logs it.
		/// </summary>
		public Analytics(BlackBoxAnalytics blackBoxAnalytics, GoogleAnalytics googleAnalytics)
		{
			BlackBoxAnalytics = blackBoxAnalytics;
			GoogleAnalytics = googleAnalytics;
		}

		public void APPLICATION_OPENED()
		{
			try
			{
				// Read on each call, so turning the feature off stops new black-box records while
				// Google events continue.
				if (Engine.Model.IsFeatureActive("blackbox-enabled"))
				{
					BlackBoxAnalytics.APPLICATION_OPENED();
				}

				GoogleAnalytics.APPLICATION_OPENED();
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Cant write analytics APPLICATION_OPENED", e);
			}
		}

		public void APPLICATION_CLOSED()
		{
			try
			{
				if (Engine.Model.IsFeatureActive("blackbox-enabled"))
				{
					BlackBoxAnalytics.APPLICATION_CLOSED();
				}

				GoogleAnalytics.APPLICATION_CLOSED();
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Cant write analytics APPLICATION_CLOSED", e);
			}
		}

		public void APPLICATION_PAUSED()
		{
			try
			{
				if (Engine.Model.IsFeatureActive("blackbox-enabled"))
				{
					BlackBoxAnalytics.APPLICATION_PAUSED();
				}

				GoogleAnalytics.APPLICATION_PAUSED();
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Cant write analytics APPLICATION_PAUSED", e);
			}
		}

		public void APPLICATION_RESUMED()
		{
			try
			{
				if (Engine.Model.IsFeatureActive("blackbox-enabled"))
				{
					BlackBoxAnalytics.APPLICATION_RESUMED();
				}

				GoogleAnalytics.APPLICATION_RESUMED();
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Cant write analytics APPLICATION_RESUMED", e);
			}
		}

		/// <summary>
		/// The same options array goes to both sinks: the Google sink looks for a CardId option in
		/// it, while the black-box sink copies every option into its record.
		/// </summary>
		public void SCREEN_OPENED(ApplicationScreenType screen, params AnalyticsOption[] options)
		{
			try
			{
				if (Engine.Model.IsFeatureActive("blackbox-enabled"))
				{
					BlackBoxAnalytics.SCREEN_OPENED(screen, options);
				}

				GoogleAnalytics.SCREEN_OPENED(screen, options);
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Cant write analytics SCREEN_OPENED", e);
			}
		}

		public void SCREEN_CLOSED(ApplicationScreenType screen, params AnalyticsOption[] options)
		{
			try
			{
				if (Engine.Model.IsFeatureActive("blackbox-enabled"))
				{
					BlackBoxAnalytics.SCREEN_CLOSED(screen, options);
				}

				GoogleAnalytics.SCREEN_CLOSED(screen, options);
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Cant write analytics SCREEN_CLOSED", e);
			}
		}

		public void MESSAGE_OPENED(MessageLogicType type, params AnalyticsOption[] options)
		{
			try
			{
				if (Engine.Model.IsFeatureActive("blackbox-enabled"))
				{
					BlackBoxAnalytics.MESSAGE_OPENED(type, options);
				}

				GoogleAnalytics.MESSAGE_OPENED(type, options);
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Cant write analytics MESSAGE_OPENED", e);
			}
		}

		public void MESSAGE_CLOSED(MessageLogicType type, params AnalyticsOption[] options)
		{
			try
			{
				if (Engine.Model.IsFeatureActive("blackbox-enabled"))
				{
					BlackBoxAnalytics.MESSAGE_CLOSED(type, options);
				}

				GoogleAnalytics.MESSAGE_CLOSED(type, options);
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Cant write analytics MESSAGE_CLOSED", e);
			}
		}

		public void MESSAGE_BUTTON_CLICKED(MessageLogicType type, string i18NIdentifier, params AnalyticsOption[] options)
		{
			try
			{
				if (Engine.Model.IsFeatureActive("blackbox-enabled"))
				{
					BlackBoxAnalytics.MESSAGE_BUTTON_CLICKED(type, i18NIdentifier, options);
				}

				GoogleAnalytics.MESSAGE_BUTTON_CLICKED(type, i18NIdentifier, options);
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Cant write analytics MESSAGE_BUTTON_CLICKED", e);
			}
		}

		public void BUTTON_PRESSED(ApplicationScreenType screen, string i18NIdentifier, params AnalyticsOption[] options)
		{
			try
			{
				if (Engine.Model.IsFeatureActive("blackbox-enabled"))
				{
					BlackBoxAnalytics.BUTTON_PRESSED(screen, i18NIdentifier, options);
				}

				GoogleAnalytics.BUTTON_PRESSED(screen, i18NIdentifier, options);
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Cant write analytics BUTTON_PRESSED", e);
			}
		}

		/// <summary>
		/// A null card throws inside whichever sink reads its Id or PreviewText, and the catch
		/// below turns that into a logged warning.
		/// </summary>
		public void MAIN_SCREEN_CARD_PRESSED(Card card, params AnalyticsOption[] options)
		{
			try
			{
				if (Engine.Model.IsFeatureActive("blackbox-enabled"))
				{
					BlackBoxAnalytics.MAIN_SCREEN_CARD_PRESSED(card, options);
				}

				GoogleAnalytics.MAIN_SCREEN_CARD_PRESSED(card, options);
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Cant write analytics MAIN_SCREEN_CARD_PRESSED", e);
			}
		}

		/// <summary>
		/// Hint events carry no extra options, so both sinks receive only the hint value.
		/// </summary>
		public void HINT_OPENED(HintType hint)
		{
			try
			{
				if (Engine.Model.IsFeatureActive("blackbox-enabled"))
				{
					BlackBoxAnalytics.HINT_OPENED(hint);
				}

				GoogleAnalytics.HINT_OPENED(hint);
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Cant write analytics HINT_OPENED", e);
			}
		}

		public void HINT_CLOSED(HintType hint)
		{
			try
			{
				if (Engine.Model.IsFeatureActive("blackbox-enabled"))
				{
					BlackBoxAnalytics.HINT_CLOSED(hint);
				}

				GoogleAnalytics.HINT_CLOSED(hint);
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Cant write analytics HINT_CLOSED", e);
			}
		}

		/// <summary>
		/// The number of options matters to the Google sink, which maps only one or two option
		/// values into its event, while the black-box sink keeps them all.
		/// </summary>
		public void CUSTOM_EVENT(string eventKey, params AnalyticsOption[] options)
		{
			try
			{
				if (Engine.Model.IsFeatureActive("blackbox-enabled"))
				{
					BlackBoxAnalytics.CUSTOM_EVENT(eventKey, options);
				}

				GoogleAnalytics.CUSTOM_EVENT(eventKey, options);
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Cant write analytics CUSTOM_EVENT", e);
			}
		}
	}
}
