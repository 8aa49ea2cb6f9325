/*
 * Logs at four levels, and every entry reaches Debug output. Non-debug entries are also turned
 * into tags by LogRequest.GenerateSingleLogTag and appended to one shared buffer under a single
 * lock. The buffer is handed to LogsCache.SaveLogs and started over when it reaches
 * MaxKeptEntries, or earlier through a direct DumpLogsToCache call. A per-thread flag keeps a Log
 * call made while a tag is being built or saved from appending again. GetNextEmptyBoxNumber asks
 * LogsCache which numbered box is free.
 */
using System;
using System.Diagnostics;
using System.Text;
using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.EngineFolder.Storage;

namespace BackendLibrary.Backend.Logger
{
    /// <summary>
    /// Writes every entry to the debug output and keeps info and higher entries as log tags, which
    /// are dumped into numbered log boxes for sending.
    /// </summary>
    public static class LpLogger
    {
        public const int LogBoxesCount = 10;
        /// <summary>
        /// Buffer size that triggers a dump: the 100th kept entry brings the count to this value
        /// and flushes all 100 entries.
        /// </summary>
        private const int MaxKeptEntries = 100;

        private static readonly object Lock = new object();
        private static StringBuilder _entries = new StringBuilder();
        private static int _entriesCount;
        /// <summary>
        /// The flag is per thread, so a nested call on the same thread is caught while other
        /// threads keep logging normally.
        /// </summary>
        [ThreadStatic]
        private static bool _isWritingEntry;

        public static void LOG_D(string message)
        {
            Log("debug", message, null, null);
        }

        public static void LOG_I(string message)
        {
            Log("info", message, null, null);
        }

        public static void LOG_W(string message, Exception exception = null)
        {
            Log("warning", message, exception, null);
        }

        public static void LOG_E(string message, Exception exception = null, string logId = null)
        {
            Log("error", message, exception, logId);
        }

        public static void TaskWasStarted(string taskName, long startTimestamp)
        {
            LOG_I(taskName + " started at " + startTimestamp);
        }

        public static void TaskWasCompleted(string taskName, long endTimestamp, long durationMs)
        {
            LOG_I(taskName + " completed at " + endTimestamp + " in " + durationMs + " ms");
        }

        private static void Log(string level, string message, Exception exception, string logId)
        {
            string entry = exception == null ? message : message + Environment.NewLine + exception;
            Debug.WriteLine(level.ToUpper() + ": " + entry);
            // A failure while building the tag logs again; that entry is dropped instead of
            // recursing.
            if (level == "debug" || _isWritingEntry) return;

            _isWritingEntry = true;
            try
            {
                // The lock guards the buffer and the count, which are always read and replaced
                // together.
                lock (Lock)
                {
                    _entries.Append(LogRequest.GenerateSingleLogTag(level, logId, entry));
                    // The pre-increment counts this entry first, so with 100 as the limit the
                    // 100th entry dumps and the count returns to 0.
                    if (++_entriesCount >= MaxKeptEntries)
                    {
                        // Called while Lock is held; a C# lock is re-entrant on the same thread,
                        // so the inner lock in DumpLogsToCache does not block.
                        DumpLogsToCache();
                    }
                }
            }
            finally
            {
                // The flag is reset in finally, so an exception from tag building or saving does
                // not leave this thread skipping every later entry.
                _isWritingEntry = false;
            }
        }

        public static void DumpLogsToCache()
        {
            lock (Lock)
            {
                // With nothing buffered, no empty save reaches LogsCache.
                if (_entriesCount == 0) return;
                string logs = _entries.ToString();
                // A fresh builder replaces the old one rather than clearing it, so the text
                // already taken stays as it is for the save.
                _entries = new StringBuilder();
                _entriesCount = 0;
                // This runs under Lock, so Log calls on other threads wait until the save returns.
                LogsCache.SaveLogs(logs);
            }
        }

        /// <summary>
        /// The first box without a file; when all are taken, the last box is written over.
        /// </summary>
        public static int GetNextEmptyBoxNumber()
        {
            // Boxes are checked from 0 upward; for example, with boxes 0 and 1 filled and box 2
            // free, 2 is returned.
            for (int boxNumber = 0; boxNumber < LogBoxesCount; boxNumber++)
            {
                if (LogsCache.IsLogBoxEmpty(boxNumber))
                {
                    return boxNumber;
                }
            }
            return LogBoxesCount - 1;
        }
    }
}
