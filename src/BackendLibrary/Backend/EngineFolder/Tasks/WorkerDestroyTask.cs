/*
 * Ends the worker thread running it by aborting the current thread.
 */
using System.Threading;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    public class WorkerDestroyTask : Task
    {
        public override void Execute()
        {
            Thread.CurrentThread.Abort();
        }
    }
}
