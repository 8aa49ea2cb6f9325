using System;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;

namespace BackendLibrary.Backend.Utils.Messages
{
    /// <summary>
    /// Shows each hint once, one at a time; messages wait while a hint is up.
    /// </summary>
    public static class HintsCenter
    {
        public static bool IsHintShowingNow;

        /// <summary>
        /// Shows the partner's hint of this type through show, unless it was shown before, or a
        /// message or another hint is up. The hint counts as shown from now on.
        /// </summary>
        public static void ShowHintIfNeeded(HintType type, Action<Hint> show)
        {
            var hint = Hint.GetHintByType(type);
            if (hint == null || IsHintShowingNow || Engine.MessageCenter.IsMessageShowingOrPreparingToShow
                || Engine.Model.ShownHints.Contains(type))
            {
                return;
            }
            IsHintShowingNow = true;
            Engine.Model.ShownHints.Add(type);
            Engine.ScheduleSaveModelImmediately();
            show(hint);
        }

        public static void OnHintClosed()
        {
            IsHintShowingNow = false;
            Engine.MessageCenter.OnFinishedShowingHint();
        }
    }
}
