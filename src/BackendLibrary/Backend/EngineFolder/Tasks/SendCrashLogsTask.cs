/*
 * Sends the stored crash log to the server as a single error log entry and removes it from the
 * cache once the server accepts it. Execute reads the log from LogsCache and hands it to
 * SendCrashLogs, which does the work and can also be called directly with a log. A log the server
 * does not accept stays in the cache, and one whose sending throws is saved again.
 */
using System;
using BackendLibrary.Backend.EngineFolder.Storage;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.EngineFolder.Network.Responses;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    public class SendCrashLogsTask : Task
    {
        public override void Execute()
        {
            long takStartTime = EngineUtils.CurrentTimestampMilis;
            LpLogger.TaskWasStarted(ToString(), takStartTime);
            try
            {
                LpCrashLog crashLogs = LogsCache.LoadCrashLogs();
                if (crashLogs == null)
                {
                    LpLogger.LOG_I("No crash logs were found.");
                }
                else
                {
                    SendCrashLogs(crashLogs);
                }

                long taskEndTime = EngineUtils.CurrentTimestampMilis;
                LpLogger.TaskWasCompleted(ToString(), taskEndTime,
                    taskEndTime - takStartTime);
            }
            catch (Exception exception)
            {
                throw new LpOptionalTaskFailedException("Cant send logs", exception);
            }
        }

        /// <summary>
        /// Static so it can run outside the task queue; it never throws, since on a failure the
        /// crash log is saved back to be sent again.
        /// </summary>
        public static void SendCrashLogs(LpCrashLog lpCrashLog)
        {
            // The log's own client id wins; the model's current one is used only when the log has
            // none.
            string clientId = !string.IsNullOrEmpty(lpCrashLog.ClientId) ? lpCrashLog.ClientId : Engine.Model.ClientId;
            try
            {
                var exceptionArgs = "";
                if (lpCrashLog.Message.Contains("EXCEPTION ARGS: "))
                {
                    var str = lpCrashLog.Message;
                    // Keeps the text after the first marker up to the first colon, so "...
                    // EXCEPTION ARGS: Timeout: details" gives Timeout; without the marker the tag
                    // reads "unhandled exception ()".
                    str = str.Remove(0, str.IndexOf("EXCEPTION ARGS: ", StringComparison.Ordinal) + "EXCEPTION ARGS: ".Length);
                    exceptionArgs = str.Split(':')[0];
                }
                var tag = LogRequest.GenerateSingleLogTag("error", "unhandled exception (" + exceptionArgs + ")", lpCrashLog.Message);

                var requestBody = LogRequest.GenerateCrashLogs(clientId, tag);
                if (requestBody == null)
                {
                    LpLogger.LOG_E("Can't send crash logs because generating request is null");
                    return;
                }

                // The as cast yields null for a null reply or any other response type, so both
                // count as not accepted.
                var response = ServerRequester.SendPostRequest(requestBody).Result as LogResponse;
                if (response != null && response.Accepted)
                {
                    LogsCache.DeleteCrashLogs();
                    LpLogger.LOG_I("Crash logs were sent successfully");
                }
                else
                {
                    // The cache is left untouched here, so the same log is still there for the
                    // next attempt.
                    LpLogger.LOG_E("Crash logs were not accepted");
                }
            }
            catch (Exception exception)
            {
                // The stored log is saved again with its client id, so the next start sends the
                // same crash; this error goes to the log boxes.
                LpLogger.LOG_E("Cant send crash logs now", exception);
                LogsCache.SaveCrashLogs(new LpCrashLog(clientId, lpCrashLog.Message));
            }
        }

        public override string ToString() { return "SendCrashLogsTask"; }
    }
}
