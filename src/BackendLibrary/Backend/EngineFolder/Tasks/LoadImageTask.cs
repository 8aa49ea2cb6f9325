/*
 * Loads one LPImage and then tells the interface which view to refresh for that image's kind.
 * Execute returns at once if the image is already loaded. Otherwise it calls the base class's
 * LoadImageFromCacheOrNetwork, keeps the returned flag for ToString, and switches on ImageType.
 * For a card preview it queues an UpdatePreviewImageTask. For every other kind it calls the
 * matching Frontend method with the card, section screen, category or menu item the image belongs
 * to. No-response and error-status failures are only logged, so the task ends quietly without a
 * refresh, while other failures are rethrown wrapped.
 */
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder.Cards;
using System;
using System.Text;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
     public class LoadImageTask : AbstractImageLoaderTask
    {
        /// <summary>
        /// The image to load; its ImageType decides which of CardId, SectionId, MenuCategoryId or
        /// MenuItemId the code below reads.
        /// </summary>
        private LPImage _image;
        /// <summary>
        /// Set only by Execute and read only by ToString, so it stays false when the image was
        /// already loaded or the load threw.
        /// </summary>
        private bool _fromCache = false;
        /// <summary>
        /// Passed through unchanged to the loader call; this class reads it nowhere else.
        /// </summary>
        private bool _needToRefreshCardScreen;

        public LoadImageTask(LPImage image, bool needToRefreshCardScreen = false)
        {
            _image = image;
            _needToRefreshCardScreen = needToRefreshCardScreen;
        }

        public override void Execute()
        {
            try
            {
                // An already loaded image causes no load and no interface update, so a repeated
                // task for the same image does nothing.
                if (_image.IsLoaded()) return;

                _fromCache = LoadImageFromCacheOrNetwork(_image, _needToRefreshCardScreen);

                switch (_image.ImageType)
                {
                    case LPImageType.CardPreview:
                        Card card = Engine.Model.GetCard(_image.CardId);
                        // Card previews are not pushed to the frontend directly; a follow-up task
                        // for the card found by CardId is queued through the dispatcher instead.
                        TaskDispatcher.Instance().AddBabushkaPriorityTask(new UpdatePreviewImageTask(card));
                        break;
                    case LPImageType.CardImage:
                        LpBackend.Instance.Frontend.OnCouponImageLoaded(Engine.Model.GetCard(_image.CardId));
                        break;
                    case LPImageType.ParentSection:
                    case LPImageType.ChildSection:
                        LpBackend.Instance.Frontend.UpdateMainScreen();
                        break;
                    case LPImageType.MenuCategoryImage:
                        LpBackend.Instance.Frontend.UpdateCategoryPreviewImage(ModelFolder.MenuCategory.FindCategoryById(_image.MenuCategoryId));
                        break;
                    case LPImageType.MenuItemImagePreview:
                        LpBackend.Instance.Frontend.UpdateMenuItemPreviewImage(Engine.Model.Menu.FindMenuItemById(_image.MenuItemId));
                        break;
                    case LPImageType.MenuItemImageBig:
                        LpBackend.Instance.Frontend.UpdateMenuItemBigImage(Engine.Model.Menu.FindMenuItemById(_image.MenuItemId));
                        break;
                    case LPImageType.MenuCardPreview:
                        // Menu card images refresh the same menu item views as the menu item image
                        // kinds, with the item looked up by MenuItemId.
                        LpBackend.Instance.Frontend.UpdateMenuItemPreviewImage(Engine.Model.Menu.FindMenuItemById(_image.MenuItemId));
                        break;
                    case LPImageType.MenuCardBig:
                        LpBackend.Instance.Frontend.UpdateMenuItemBigImage(Engine.Model.Menu.FindMenuItemById(_image.MenuItemId));
                        break;
                }
            }
            catch (LpNoResponseException exception)
            {
                // Both network failure kinds are swallowed with a warning, and because the switch
                // above never ran, no view is refreshed.
                LpLogger.LOG_W("No response for big image", exception: exception);
            }
            catch (LpErrorResponseStatusException exception)
            {
                LpLogger.LOG_W("Error HTTP status for big image", exception: exception);
            }
            catch (LpEmptyClientIdException exception)
            {
                // A missing client id is passed on as the same exception type wrapping the
                // original, so callers can tell it apart from the optional-task failure that every
                // other exception becomes below.
                throw new LpEmptyClientIdException("No clientId", exception);
            }
            catch (Exception exception)
            {
                throw new LpOptionalTaskFailedException("Load preview image task failed", exception);
            }
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.AppendLine("LoadImageTask");
            builder.AppendLine(" - fromCached: " + _fromCache);
            builder.AppendLine(" - type: " + _image.ImageType);
            // Only card, section and menu item image kinds print an id; menu card and category
            // images show just type and size.
            switch (_image.ImageType)
            {
                case LPImageType.CardPreview:
                case LPImageType.CardImage:
                    builder.AppendLine(" - cardId: " + _image.CardId);
                    break;
                case LPImageType.ParentSection:
                case LPImageType.ChildSection:
                    builder.AppendLine(" - sectionId: " + _image.SectionId);
                    break;
                case LPImageType.MenuItemImagePreview:
                case LPImageType.MenuItemImageBig:
                    builder.AppendLine(" - itemId: " + _image.MenuItemId);
                    break;
            }
            builder.AppendLine(" - size: " + _image.Size);
            return builder.ToString();
        }
    }
}
