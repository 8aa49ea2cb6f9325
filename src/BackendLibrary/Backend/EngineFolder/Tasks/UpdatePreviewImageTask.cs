/*
 * Tells the frontend to redraw a card's preview image, logging start and finish times around the
 * call. Any exception is rethrown as an optional task failure, so the dispatcher routes it as
 * optional rather than necessary.
 */
using System;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder.Cards;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    /// <summary>
    /// Shows a card's freshly loaded preview image on the screen.
    /// </summary>
    public class UpdatePreviewImageTask : Task
    {
        private readonly Card _card;

        public UpdatePreviewImageTask(Card card)
        {
            _card = card;
        }

        public override void Execute()
        {
            long takStartTime = EngineUtils.CurrentTimestampMilis;
            LpLogger.TaskWasStarted(ToString(), takStartTime);
            try
            {
                // The card may have left the model while its image loaded.
                if (_card != null)
                {
                    LpBackend.Instance.Frontend.UpdatePreviewImage(_card);
                }
                long taskEndTime = EngineUtils.CurrentTimestampMilis;
                // The completion log sits inside the try, so a failed update leaves a start entry
                // with no completion.
                LpLogger.TaskWasCompleted(ToString(), taskEndTime, taskEndTime - takStartTime);
            }
            catch (Exception exception)
            {
                throw new LpOptionalTaskFailedException("Update preview image failed", exception);
            }
        }

        public override string ToString()
        {
            return "UpdatePreviewImageTask";
        }
    }
}
