/*
 * Collects the non-empty log boxes and the black-box analytics records, sends them in one log
 * request, and deletes what was sent only after the server accepts. Nothing is sent when both are
 * empty. A rejection, a missing reply or an error status is logged and leaves all data for the
 * next run; other exceptions go on to RequestTask's failure handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.EngineFolder.Storage;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    /// <summary>
    /// Sends the log boxes and the analytics black box in one log request and drops what the
    /// server accepts. Without a connection they wait for the next try.
    /// </summary>
    public class SendLogsTask : RequestTask
    {
        protected virtual bool SendsLogBoxes
        {
            get { return true; }
        }

        protected override void Run()
        {
            var boxes = new List<int>();
            if (SendsLogBoxes)
            {
                // Flushes logs still in memory to the cache so the box scan below sees them.
                LpLogger.DumpLogsToCache();
                // Box indices 0 to LogBoxesCount-1 are kept only when non-empty; e.g. with 3 boxes
                // and box 1 empty the list is [0, 2].
                boxes = Enumerable.Range(0, LpLogger.LogBoxesCount).Where(box => !LogsCache.IsLogBoxEmpty(box)).ToList();
            }
            var blackBox = Engine.Analytics.BlackBoxAnalytics;
            var records = blackBox.GetRecords();
            if (boxes.Count == 0 && records.Count == 0)
            {
                return;
            }
            try
            {
                // Boxes are joined in index order; with no records the black-box content is sent
                // as null.
                var response = Send<LogResponse>(LogRequest.Generate(string.Concat(boxes.Select(LogsCache.LoadLogsFromBox)),
                    records.Count == 0 ? null : string.Concat(records.Select(record => record.RecordContent))));
                if (!response.Accepted)
                {
                    LpLogger.LOG_W("Logs were not accepted");
                    return;
                }
            }
            catch (Exception exception) when (exception is LpNoResponseException || exception is LpErrorResponseStatusException)
            {
                LpLogger.LOG_W("Cant send logs", exception: exception);
                return;
            }
            // Deletes only the boxes read for this request.
            boxes.ForEach(LogsCache.DeleteLogsBox);
            // Records added while the request ran stay for the next send.
            records.ForEach(record => blackBox.DeleteRecord(record.RecordTimestamp));
            if (records.Count > 0)
            {
                LogsCache.DeleteBlackBox();
            }
        }

        public override string ToString()
        {
            return "SendLogsTask";
        }
    }
}
