using BackendLibrary.Backend.EngineFolder.Storage;
using BackendLibrary.Backend.Logger;

namespace Frontend
{
    /// <summary>
    /// Keeps the crash as the crash log that SendCrashLogsTask sends on the next start. The client
    /// id is left empty: the sender then takes the model's one.
    /// </summary>
    public static class LpUnhandledExceptionHandler
    {
        public static void StartLpUnhandledExceptionHandler(object sender, string source, string exceptionText)
        {
            LpLogger.LOG_E("Unhandled exception in " + source + ": " + exceptionText);
            // SendCrashLogsTask tags the log with the text between this marker and the next colon.
            LogsCache.SaveCrashLogs(new LpCrashLog(null, "EXCEPTION ARGS: " + source + ": " + exceptionText));
        }
    }
}
