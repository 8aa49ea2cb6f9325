/*
 * Loads the images needed before the main screen can be shown, moving the loading screen's
 * progress bar between two given percentages as it goes. On first launch it synchronously loads
 * the previews of the first five cards across the sorted sections, then every section's header
 * image and the arrow image of each child section. On later launches the section images are only
 * scheduled through the engine. The whole run holds Model.Lock, and each finished card or section
 * moves the bar one step of the total.
 */
using System;
using System.Linq;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    public class LoadNecessaryImagesTask : AbstractImageLoaderTask
    {
        /// <summary>
        /// Bounds of the bar range this task fills; the parameterless constructor leaves both at 0,
        /// so every update it makes sends 0.
        /// </summary>
        private readonly int _progressbarPercentMin;
        private readonly int _progressbarPercentMax;

        public LoadNecessaryImagesTask()
        {
            _progressbarPercentMin = 0;
            _progressbarPercentMax = 0;
        }

        public LoadNecessaryImagesTask(int progressbarPercentMin, int progressbarPercentMax)
        {
            _progressbarPercentMin = progressbarPercentMin;
            _progressbarPercentMax = progressbarPercentMax;
        }

        public override void Execute()
        {
            long takStartTime = EngineUtils.CurrentTimestampMilis;
            LpLogger.TaskWasStarted(ToString(), takStartTime);

            int progress = 0;
            int totalCount;

            lock (Model.Lock)
            {
                var sections = Engine.Model.SortedSections.ToList();//copy
                totalCount = sections.Count();

                //load necessary preview images for first 5 available cards
                if (Engine.IsFirstLaunch())
                {
                    var nessesaryCards = new System.Collections.Generic.List<Card>();
                    // TakeWhile reads nessesaryCards.Count while this foreach adds to it, so
                    // collection stops at five cards across sections: with sections of 3 and 4
                    // cards, all 3 of the first and 2 of the second are taken, and later sections
                    // add none.
                    foreach (Card card in sections.SelectMany(section => section.Cards.TakeWhile(sectionCard => nessesaryCards.Count < 5)))
                    {
                        nessesaryCards.Add(card);
                    }

                    // The card count is added before any progress update, so the bar divides by
                    // the final total from the first step.
                    totalCount += nessesaryCards.Count;

                    foreach (var card in nessesaryCards)
                    {
                        try
                        {
                            LoadImageFromCacheOrNetwork(card.PreviewImage);
                        }
                        catch (LpNoResponseException exception)
                        {
                            LpLogger.LOG_W("No response for preview image", exception: exception);
                        }
                        catch (LpErrorResponseStatusException exception)
                        {
                            LpLogger.LOG_W("Error HTTP status for preview image", exception: exception);
                        }
                        catch (Exception exception)
                        {
                            LpLogger.LOG_W("Load necessary preview image failed", exception: exception);
                        }
                        finally
                        {
                            // Counted in finally, so a card whose preview failed still moves the
                            // bar; card failures of any kind are only logged.
                            progress++;
                            UpdateProgressbarValue(progress, totalCount);
                        }
                    }
                }

                //load all sections header and arrow images
                foreach (var section in sections)
                {
                    LpLogger.LOG_I(ToString() + " for section: " + section.Id);
                    if (Engine.IsFirstLaunch())
                    {
                        // Unlike in the card loop, failures here are not caught, so an exception
                        // leaves Execute and skips the completion log.
                        LoadImageFromCacheOrNetwork(section.HeaderImage);
                        if (section is ChildSection)
                        {
                            LoadImageFromCacheOrNetwork((section as ChildSection).ArrowImage);
                        }
                    }
                    else
                    {
                        Engine.ScheduleLoadLpImage(section.HeaderImage);
                        if (section is ChildSection)
                        {
                            Engine.ScheduleLoadLpImage((section as ChildSection).ArrowImage);
                        }
                    }

                    progress++;
                    UpdateProgressbarValue(progress, totalCount);
                }
            }

            long taskEndTime = EngineUtils.CurrentTimestampMilis;
            LpLogger.TaskWasCompleted(ToString(), taskEndTime,
                taskEndTime - takStartTime);
        }

        private void UpdateProgressbarValue(int loadedNowCount, int totalCount)
        {
            // Guards the division below when there are no sections and no cards.
            if (totalCount == 0) return;

            // Multiplying before dividing keeps integer precision: with min 20 and max 60, 3 of 15
            // done gives 20 + 40 * 3 / 15 = 28; the check below caps the result at max.
            int newProgressbarValue = _progressbarPercentMin + (_progressbarPercentMax - _progressbarPercentMin) * loadedNowCount / totalCount;
            if (newProgressbarValue > _progressbarPercentMax) newProgressbarValue = _progressbarPercentMax;

            LpBackend.Instance.Frontend.SetLoadingScreenProgressBarValue(newProgressbarValue);
        }

        public override string ToString()
        {
            return "LoadNecessaryImagesTask";
        }
    }
}
