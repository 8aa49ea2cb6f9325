/*
 * Fetches the menu from the server, merges it into Engine.Model.Menu under Model.Lock, and then
 * schedules an immediate save. The merge creates an empty menu if none exists and overwrites the
 * header, version, delivery and pick-up settings. It sorts both question lists by priority,
 * applies item and category removals, additions and updates, and finally re-applies stored
 * answers. Missing or wrongly typed responses and an empty client id propagate as their own
 * exceptions, and any other failure is wrapped in LpOptionalTaskFailedException.
 */
using System;
using System.Linq;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Utils.i18n;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    public class SyncMenuTask : Task
    {
        /// <summary>
        /// The flag is stored on the base Task as IsNecessaryTask, and this class does not read it
        /// itself.
        /// </summary>
        public SyncMenuTask(bool isNecessaryTask)
        {
            IsNecessaryTask = isNecessaryTask;
        }

        public override void Execute()
        {
            try
            {
                if (string.IsNullOrEmpty(Engine.Model.ClientId))
                {
                    throw new LpEmptyClientIdException();
                }
                long timestampOnStart = EngineUtils.CurrentTimestampMilis;
                LpLogger.TaskWasStarted(ToString(), timestampOnStart);
                Response response = ServerRequester.SendPostRequest(SyncMenuRequest.Generate()).Result;
                if (response == null)
                {
                    throw new LpNoResponseException("No response for register");
                }
                if (!(response is SyncMenuResponse))
                {
                    // Server didn't fill some required params or returned undefined error
                    throw new LpUnexpectedResponseException(response);
                }
                // Holding Model.Lock for the whole merge and the save scheduling keeps other code
                // that takes the lock from seeing a half-applied menu.
                lock (Model.Lock)
                {
                    ApplyResponseToModel(response as SyncMenuResponse);
                    Engine.ScheduleSaveModelImmediately(true);
                }
                long timestampOnStop = EngineUtils.CurrentTimestampMilis;
                LpLogger.TaskWasCompleted(ToString(), timestampOnStop, (timestampOnStop - timestampOnStart));
            }
            catch (LpEmptyClientIdException clientIdException)
            {
                throw new LpEmptyClientIdException("No clientId", clientIdException);
            }
            catch (LpNoResponseException)
            {
                // A plain throw keeps the original stack, and these two types reach the caller
                // unwrapped, unlike the failures handled below.
                throw;
            }
            catch (LpUnexpectedResponseException)
            {
                throw;
            }
            catch (Exception exc)
            {
                // In this case this task throws an exception only to be catched and exceptions
                // should be only handled in OptionalTasks, so we throw here one more exception
                throw new LpOptionalTaskFailedException(ToString() + " failed", exc);
            }
        }

        private void ApplyResponseToModel(SyncMenuResponse response)
        {
            // A first sync starts from a menu with version 0 and empty question lists, so the
            // property writes and the item and category merges below have an object to work on.
            if (Engine.Model.Menu == null)
            {
                Engine.Model.Menu = new Menu(0, null, null, new System.Collections.Generic.List<Question>(),
                    null, null, new System.Collections.Generic.List<Question>());
            }
            Engine.Model.Menu.Header = response.Menu.Header;
            Engine.Model.Menu.Version = response.Menu.Version;

            Engine.Model.Menu.MenuScreenText = response.Menu.MenuScreenText;

            Engine.Model.Menu.DeliveryFormText = response.Menu.DeliveryFormText;

            // Each question list is sorted in place on the response with
            // Question.PriorityComparator before it is assigned, so the model receives it in
            // priority order.
            response.Menu.DeliveryQuestions.Sort(Question.PriorityComparator);
            Engine.Model.Menu.DeliveryQuestions = response.Menu.DeliveryQuestions;
            Engine.Model.Menu.MinimalDeliveryOrderAmount = response.Menu.MinimalDeliveryOrderAmount;
            Engine.Model.Menu.DeliveryWorkingHoursText = response.Menu.DeliveryWorkingHoursText;
            Engine.Model.Menu.DeliveryWorkingHours = response.Menu.DeliveryWorkingHours;
            Engine.Model.Menu.ZipCodes = response.Menu.ZipCodes;
            Engine.Model.Menu.DeliveryPriceAmount = response.Menu.DeliveryPriceAmount;
            Engine.Model.Menu.DeliveryPriceFreeAfterAmount = response.Menu.DeliveryPriceFreeAfterAmount;
            Engine.Model.Menu.DeliveryEula = response.Menu.DeliveryEula;

            response.Menu.PickUpFormQuestions.Sort(Question.PriorityComparator);
            Engine.Model.Menu.PickUpFormQuestions = response.Menu.PickUpFormQuestions;
            Engine.Model.Menu.PickUpFormText = response.Menu.PickUpFormText;

            // Items and categories are merged after the scalar fields, and
            // ApplyAnswersFromModelQuestions runs last, after both question lists have been
            // replaced.
            ApplyMenuItems(response, Engine.Model.Menu);
            ApplyCategories(response, Engine.Model.Menu);

            Engine.Model.Menu.ApplyAnswersFromModelQuestions();
        }

        /// <summary>
        /// Merges the response's item changes into menu in three passes: removals, then additions,
        /// then updates. The caller passes Engine.Model.Menu, so the checks and the changes touch
        /// the same list. For example, when (id 5, version 2) is held, a removal of (5, 1) is
        /// skipped, an addition of (5, 3) reaches AddMenuItem, and an update of id 7 is skipped.
        /// </summary>
        private void ApplyMenuItems(SyncMenuResponse response, Menu menu)
        {
            Logger.LpLogger.LOG_I("Applying menu items to menu");
            // Without this, the Any and All checks below would throw on a null list during a first
            // sync, and the task would end as an optional-task failure.
            if (menu.MenuItems == null)
            {
                menu.MenuItems = new System.Collections.Generic.List<MenuCard>();
            }
            // Because removals run before additions, a response that removes and adds the same id
            // and version ends with that item present.
            foreach (var menuItem in response.MenuItemsToRemove)
            {
                // A removal matches only an item with the same id and version; one that matches
                // none is skipped.
                if (!Engine.Model.Menu.MenuItems.Any(card => card.Id == menuItem.Id && card.Version == menuItem.Version))
                {
                    continue;
                }
                menu.RemoveMenuItem(menuItem);
            }
            foreach (var menuItem in response.MenuItemsToAdd)
            {
                // An item already held with the same id and version is not added twice.
                if (Engine.Model.Menu.MenuItems.Any(card => card.Id == menuItem.Id && card.Version == menuItem.Version))
                {
                    continue;
                }
                menu.AddMenuItem(menuItem);
            }
            foreach (var menuItem in response.MenuItemsToUpdate)
            {
                // An update needs only a matching id; an unknown id is skipped.
                if (Engine.Model.Menu.MenuItems.All(card => card.Id != menuItem.Id))
                {
                    continue;
                }
                menu.UpdateMenuItem(menuItem);
            }
        }

        /// <summary>
        /// Works like ApplyMenuItems but for categories, checking each change against
        /// Engine.Model.Menu.Categories, which is menu.Categories when called from
        /// ApplyResponseToModel.
        /// </summary>
        private static void ApplyCategories(SyncMenuResponse response, Menu menu)
        {
            Logger.LpLogger.LOG_I("Applying categories to menu");
            if (menu.Categories == null)
            {
                menu.Categories = new System.Collections.Generic.List<MenuCategory>();
            }
            // Same rules as the items: an unmatched removal, duplicate addition or unknown update
            // is skipped.
            foreach (var category in response.CategoriesToRemove)
            {
                if (!Engine.Model.Menu.Categories.Any(c => c.Id == category.Id && c.Version == category.Version))
                {
                    continue;
                }
                menu.RemoveCategory(category);
            }
            foreach (var category in response.CategoriesToAdd)
            {
                if (Engine.Model.Menu.Categories.Any(c => c.Id == category.Id && c.Version == category.Version))
                {
                    continue;
                }
                menu.AddCategory(category);
            }
            foreach (var category in response.CategoriesToUpdate)
            {
                if (Engine.Model.Menu.Categories.All(c => c.Id != category.Id))
                {
                    continue;
                }
                menu.UpdateCategory(category);
            }
            // Sorting once after all three passes also puts added and updated categories in order.
            menu.SortCategories();
        }

        public override string ToString()
        {
            return "SyncMenuTask";
        }
    }
}
