using System.Threading;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Storage;
using BackendLibrary.Backend.EngineFolder.Tasks;

namespace BackendLibrary.Backend.Logger
{
    /// <summary>
    /// Sends an emergency log at once, outside the task queue, which is about to be stopped.
    /// </summary>
    public static class InstantLogsSender
    {
        public static void CreateAndSendCrashLog(string log)
        {
            var crashLog = new LpCrashLog(Engine.Model.ClientId, log);
            // Stored first, so the next start still sends it if this attempt does not get through.
            LogsCache.SaveCrashLogs(crashLog);
            ThreadPool.QueueUserWorkItem(state => SendCrashLogsTask.SendCrashLogs(crashLog));
        }
    }
}
