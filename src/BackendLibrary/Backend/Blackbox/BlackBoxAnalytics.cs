/*
 * Turns each analytics event into a plain-text record and keeps it in an in-memory list until it
 * is dumped to or cleared from LogsCache. Each event method builds an ordered option list and
 * hands it to AddRecord: ACTION comes first, then the method's fixed keys, then the caller's
 * options. AddRecord formats the text and passes it to AppendRecord, which stores it and, once the
 * model has a client id, schedules a SendBlackBoxTask. GetRecords merges persisted and in-memory
 * records.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Storage;
using BackendLibrary.Backend.EngineFolder.Tasks;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.Utils.Messages;
using System.Collections.Generic;
using System.Text;

namespace BackendLibrary.Backend.Blackbox
{
	public class BlackBoxAnalytics : IAnalytics
	{
		/// <summary>
		/// Records not yet persisted. After a successful dump, or on ClearRecords, the list is
		/// swapped for a fresh one rather than cleared.
		/// </summary>
		private List<BlackBoxRecord> _recordsList;
		/// <summary>
		/// Static, so every instance shares it; only DumpBlackBox takes it.
		/// </summary>
		private static readonly object lock_ = new object();

		public BlackBoxAnalytics()
		{
			_recordsList = new List<BlackBoxRecord>();
		}

		public void APPLICATION_OPENED()
		{
			var options = new List<AnalyticsOption>();
			options.Add(new AnalyticsOption(AnalyticsOption.Action, "APPLICATION_OPENED"));

			AddRecord(options.ToArray());
		}

		public void APPLICATION_CLOSED()
		{
			var options = new List<AnalyticsOption>();
			options.Add(new AnalyticsOption(AnalyticsOption.Action, "APPLICATION_CLOSED"));

			AddRecord(options.ToArray());
		}

		public void APPLICATION_PAUSED()
		{
			var options = new List<AnalyticsOption>();
			options.Add(new AnalyticsOption(AnalyticsOption.Action, "APPLICATION_PAUSED"));

			AddRecord(options.ToArray());
		}

		public void APPLICATION_RESUMED()
		{
			var options = new List<AnalyticsOption>();
			options.Add(new AnalyticsOption(AnalyticsOption.Action, "APPLICATION_RESUMED"));

			AddRecord(options.ToArray());
		}

		public void SCREEN_OPENED(ApplicationScreenType screen, params AnalyticsOption[] analyticsOptions)
		{
			var options = new List<AnalyticsOption>();
			options.Add(new AnalyticsOption(AnalyticsOption.Action, "SCREEN_OPENED"));
			options.Add(new AnalyticsOption(AnalyticsOption.ScreenType, screen.ToString()));
			// Caller options come after the fixed keys, so a caller that passes its own ACTION or
			// SCREEN_TYPE adds a second line for that key rather than replacing the first.
			options.AddRange(analyticsOptions);

			AddRecord(options.ToArray());
		}

		public void SCREEN_CLOSED(ApplicationScreenType screen, params AnalyticsOption[] analyticsOptions)
		{
			var options = new List<AnalyticsOption>();
			options.Add(new AnalyticsOption(AnalyticsOption.Action, "SCREEN_CLOSED"));
			options.Add(new AnalyticsOption(AnalyticsOption.ScreenType, screen.ToString()));
			options.AddRange(analyticsOptions);

			AddRecord(options.ToArray());
		}

		public void MESSAGE_OPENED(MessageLogicType type, params AnalyticsOption[] analyticsOptions)
		{
			var options = new List<AnalyticsOption>();
			options.Add(new AnalyticsOption(AnalyticsOption.Action, "MESSAGE_OPENED"));
			options.Add(new AnalyticsOption(AnalyticsOption.MessageType, type.ToString()));
			options.AddRange(analyticsOptions);

			AddRecord(options.ToArray());
		}

		public void MESSAGE_CLOSED(MessageLogicType type, params AnalyticsOption[] analyticsOptions)
		{
			var options = new List<AnalyticsOption>();
			options.Add(new AnalyticsOption(AnalyticsOption.Action, "MESSAGE_CLOSED"));
			options.Add(new AnalyticsOption(AnalyticsOption.MessageType, type.ToString()));
			options.AddRange(analyticsOptions);

			AddRecord(options.ToArray());
		}

		public void MESSAGE_BUTTON_CLICKED(MessageLogicType type, string i18NIdentifier, params AnalyticsOption[] analyticsOptions)
		{
			var options = new List<AnalyticsOption>();
			options.Add(new AnalyticsOption(AnalyticsOption.Action, "MESSAGE_BUTTON_CLICKED"));
			options.Add(new AnalyticsOption(AnalyticsOption.MessageType, type.ToString()));
			options.Add(new AnalyticsOption(AnalyticsOption.I18NIdentifier, i18NIdentifier));
			options.AddRange(analyticsOptions);

			AddRecord(options.ToArray());
		}

		public void BUTTON_PRESSED(ApplicationScreenType screen, string i18NIdentifier, params AnalyticsOption[] analyticsOptions)
		{
			var options = new List<AnalyticsOption>();
			options.Add(new AnalyticsOption(AnalyticsOption.Action, "BUTTON_PRESSED"));
			options.Add(new AnalyticsOption(AnalyticsOption.ScreenType, screen.ToString()));
			options.Add(new AnalyticsOption(AnalyticsOption.I18NIdentifier, i18NIdentifier));
			options.AddRange(analyticsOptions);

			AddRecord(options.ToArray());
		}

		public void MAIN_SCREEN_CARD_PRESSED(Card card, params AnalyticsOption[] analyticsOptions)
		{
			var options = new List<AnalyticsOption>();
			options.Add(new AnalyticsOption(AnalyticsOption.Action, "MAIN_SCREEN_CARD_PRESSED"));
			options.Add(new AnalyticsOption(AnalyticsOption.CardId, card.Id));
			options.AddRange(analyticsOptions);

			AddRecord(options.ToArray());
		}

		public void HINT_OPENED(HintType hint)
		{
			var options = new List<AnalyticsOption>();
			options.Add(new AnalyticsOption(AnalyticsOption.Action, "HINT_OPENED"));
			// The hint is stored as the enum value itself, unlike the screen and message types,
			// but the text comes out the same once AddRecord concatenates it.
			options.Add(new AnalyticsOption(AnalyticsOption.HintType, hint));

			AddRecord(options.ToArray());
		}

		public void HINT_CLOSED(HintType hint)
		{
			var options = new List<AnalyticsOption>();
			options.Add(new AnalyticsOption(AnalyticsOption.Action, "HINT_CLOSED"));
			options.Add(new AnalyticsOption(AnalyticsOption.HintType, hint));

			AddRecord(options.ToArray());
		}

		public void CUSTOM_EVENT(string eventKey, params AnalyticsOption[] analyticsOptions)
		{
			var options = new List<AnalyticsOption>();
			options.Add(new AnalyticsOption(AnalyticsOption.Action, eventKey));
			options.AddRange(analyticsOptions);

			AddRecord(options.ToArray());
		}

		/// <summary>
		/// Formats one record. For example, APPLICATION_OPENED gives a line of two opening braces,
		/// "TIME :: " with the current millisecond timestamp, "ACTION :: APPLICATION_OPENED", then
		/// a line of two closing braces. Options print one per line in list order.
		/// </summary>
		private void AddRecord(params AnalyticsOption[] options)
		{
			var builder = new StringBuilder();
			builder.AppendLine("{{");
			builder.AppendLine("TIME :: " + EngineUtils.CurrentTimestampMilis);
			foreach (var option in options)
			{
				builder.AppendLine(option.Key + " :: " + option.Value);
			}
			builder.AppendLine("}}");

			AppendRecord(builder.ToString());
		}

		public void AppendRecord(string record)
		{
			_recordsList.Add(new BlackBoxRecord(record));

			// Without a client id no task is scheduled. The record stays in the list, and the next
			// append made once an id exists schedules the task.
			if (!string.IsNullOrEmpty(Engine.Model.ClientId))
			{
				Engine.ScheduleTask(new SendBlackBoxTask());
			}
		}

		public void DumpBlackBox()
		{
			lock (lock_)
			{
				// The list is replaced only when the cache reports success; on false the same
				// records stay and are offered again on the next dump.
				if (LogsCache.DumpBlackBox(_recordsList))
				{
					_recordsList = new List<BlackBoxRecord>();
				}
			}
		}

		public List<BlackBoxRecord> GetRecords()
		{
			// Builds a new list with persisted records first and in-memory ones after, so adding
			// to or removing from it leaves the stored list unchanged.
			var allRecords = new List<BlackBoxRecord>();
			allRecords.AddRange(LogsCache.LoadBlackBox());
			allRecords.AddRange(_recordsList);
			return allRecords;
		}

		public void DeleteRecord(long timestamp)
		{
			// Only in-memory records are searched, so a record already dumped to the cache stays
			// there. Every in-memory record with that millisecond timestamp is removed.
			_recordsList.RemoveAll(record => record.RecordTimestamp == timestamp);
		}

		public void ClearRecords()
		{
			_recordsList = new List<BlackBoxRecord>();
			LogsCache.DeleteBlackBox();
		}
	}
}
