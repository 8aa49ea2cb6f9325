/*
 * Loads the preview image of every menu item in one category, one item at a time, and then asks
 * the interface to redraw each item's preview. Items whose preview is already loaded are skipped.
 * Each fetch is logged as its own start and finish, with _currentItemId naming the item. A network
 * failure on one item is logged and the loop moves on, while a missing client id or any other
 * failure ends Execute at once, before the redraw loop runs.
 */
using System;
using System.Text;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    public class LoadMenuCategoryItemsImagesTask : AbstractImageLoaderTask
    {
        private MenuCategory _category = null;
        /// <summary>
        /// Only read by ToString; it stays 0 until the first item that needs loading.
        /// </summary>
        private int _currentItemId;

        public LoadMenuCategoryItemsImagesTask(MenuCategory category)
        {
            _category = category;
        }

        public override void Execute()
        {
            //all items preview images
            foreach (var item in _category.MenuItems)
            {
                try
                {
                    if (item.PreviewImage.IsLoaded()) continue;

                    // Set before the start log so that ToString in the logs names the item being
                    // fetched.
                    _currentItemId = item.Id;
                    long takStartTime = EngineUtils.CurrentTimestampMilis;
                    LpLogger.TaskWasStarted(ToString(), takStartTime);

                    LoadImageFromCacheOrNetwork(item.PreviewImage);

                    long taskEndTime = EngineUtils.CurrentTimestampMilis;
                    LpLogger.TaskWasCompleted(ToString(), taskEndTime,
                        taskEndTime - takStartTime);
                }
                catch (LpNoResponseException exception)
                {
                    LpLogger.LOG_W("No response for menu item preview image", exception: exception);
                }
                catch (LpErrorResponseStatusException exception)
                {
                    LpLogger.LOG_W("Error HTTP status for menu item preview image", exception: exception);
                }
                catch (LpEmptyClientIdException exception)
                {
                    throw new LpEmptyClientIdException("No clientId", exception);
                }
                catch (Exception exception)
                {
                    throw new LpOptionalTaskFailedException("Load menu item preview image task failed", exception);
                }
            }

            //update menu item preview images on main screen
            foreach (var item in _category.MenuItems)
            {
                LpBackend.Instance.Frontend.UpdateMenuItemPreviewImage(item);
            }
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.AppendLine("LoadMenuCategoryItemsImagesTask");
            builder.AppendLine(" - itemId: " + _currentItemId);
            return builder.ToString();
        }
    }
}
