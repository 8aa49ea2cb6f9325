/*
 * Drops expired cards and then redraws the main screen, in that order so the redraw does not show
 * cards that have just expired; any failure is rethrown as an optional task failure.
 */
using System;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    public class RefreshMainScreenTask : Task
    {
        public override void Execute()
        {
            // The start log is written outside the try, so it appears even when the refresh fails.
            long takStartTime = EngineUtils.CurrentTimestampMilis;
            LpLogger.TaskWasStarted(ToString(), takStartTime);
            try
            {
                EngineUtils.FilterExpiredCards();
                LpBackend.Instance.Frontend.UpdateMainScreen();
                long taskEndTime = EngineUtils.CurrentTimestampMilis;
                LpLogger.TaskWasCompleted(ToString(), taskEndTime,
                    taskEndTime - takStartTime);
            }
            catch (Exception exception)
            {
                throw new LpOptionalTaskFailedException("Refresh main screen failed", exception);
            }
        }

        public override string ToString() { return "RefreshMainScreenTask"; }
    }
}
