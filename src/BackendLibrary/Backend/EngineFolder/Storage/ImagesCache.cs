/*
 * Stores image bytes as files in the application's isolated storage, one file per image, named
 * from the image's type and ids. GetFileNameForImage is the single place where names are made, and
 * save, exists, load and delete all go through it. As a result, an image whose card is missing
 * from the model is quietly skipped by each of them. Every name starts with a version prefix,
 * which lets the bulk delete methods clear files by prefix and lets DeleteGarbage remove files
 * written under other versions.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder.Cards;

namespace BackendLibrary.Backend.EngineFolder.Storage
{
	public static class ImagesCache
	{
		/// <summary>
		/// Part of every file name; changing it makes DeleteGarbage treat all existing image files
		/// as stale and delete them.
		/// </summary>
		private const int ImageCacheVersion = 2;
		
		private static readonly string ImageCachePrefix = "lpImage_" + ImageCacheVersion;
		private static readonly string PreviewImageCachePrefix = ImageCachePrefix + "_preview";
		private static readonly string CardImageCachePrefix = ImageCachePrefix + "_card-image";

		private static readonly string ParentSectionImageCachePrefix = ImageCachePrefix + "_parent-section";
		private static readonly string ChildSectionImageCachePrefix = ImageCachePrefix + "_child-section";
		private static readonly string ChildSectionArrowImageCacheName = ImageCachePrefix + "_child-section-arrow";

		private static readonly string MenuCategoryImageCachePrefix = ImageCachePrefix + "_menu-category";

		private static readonly string MenuItemPreviewImageCacheName = ImageCachePrefix + "_menu-item-preview";
		private static readonly string MenuItemBigImageCacheName = ImageCachePrefix + "_menu-item-big";

		/// <summary>
		/// Builds the cache key. Card images include the card's Version, so a new card version maps
		/// to a new file: card 7 at version 3 gives "lpImage_2_card-image_7_3". Returns null when
		/// the card is not in the model, and throws on a null image or an unhandled type.
		/// </summary>
		private static string GetFileNameForImage(LPImage image)
		{
			if (image == null)
			{
				throw new LpCantLoadFileException("Cant get image name, image is null");
			}
			string imageCacheKey;
			switch (image.ImageType)
			{
				case LPImageType.CardImage:
					Card card = LpBackend.Instance.GetCard(image.CardId);
					if (card == null)
					{
						LpLogger.LOG_W("Get card name for card Frontside that doesn't exist in model");
						return null;
					}
					imageCacheKey = CardImageCachePrefix + "_" + image.CardId + "_" + card.Version;
					break;

				case LPImageType.CardPreview:

					Card cardPreview = LpBackend.Instance.GetCard(image.CardId);
					if (cardPreview == null)
					{
						LpLogger.LOG_W("Get card name for card Preview that doesn't exist in model");
						return null;
					}
					imageCacheKey = PreviewImageCachePrefix + "_" + image.CardId + "_" + cardPreview.Version;
					break;

				case LPImageType.ParentSection:
					imageCacheKey = ParentSectionImageCachePrefix + "_" + image.SectionId;
					break;

				case LPImageType.ChildSection:
					imageCacheKey = ChildSectionImageCachePrefix + "_" + image.SectionId;
					break;
				
				case LPImageType.ChildSectionArrow:
					// One shared file for all arrow images, since the key carries no id.
					imageCacheKey = ChildSectionArrowImageCacheName;
					break;

				case LPImageType.MenuCategoryImage:
					imageCacheKey = MenuCategoryImageCachePrefix + "_" + image.MenuCategoryId;
					break;

				// Both menu preview types share one key, so they read and write the same file for
				// a given menu item.
				case LPImageType.MenuCardPreview:
				case LPImageType.MenuItemImagePreview:
					imageCacheKey = MenuItemPreviewImageCacheName + "_" + image.MenuItemId;
					break;

				case LPImageType.MenuCardBig:
				case LPImageType.MenuItemImageBig:
					imageCacheKey = MenuItemBigImageCacheName + "_" + image.MenuItemId;
					break;

				default:
					throw new LpUnknownTypeException("Unknown lpImage type " + image.ImageType);
			}
			return imageCacheKey;
		}

		public static void SaveImage(byte[] imageBytes, LPImage image)
		{
			try
			{
				string fileName = GetFileNameForImage(image);

				// A null name means the card is unknown, and nothing is written.
				if (string.IsNullOrEmpty(fileName)) return;

				using (var storage = IsolatedStorageFile.GetUserStoreForApplication())
				{
					// An existing file is overwritten, because CreateFile truncates it.
					if (storage.FileExists(fileName)) LpLogger.LOG_W("Trying to save an lpImage " + image + ", but file already exists. Rewriting.");
					var file = storage.CreateFile(fileName);
					using (var writer = new BinaryWriter(file))
					{
						writer.Write(imageBytes);
					}
				}
			}
			catch (System.Threading.ThreadAbortException e)
			{
				LpLogger.LOG_W("Cant save image to cache", e);
			}
			catch(IOException ex)
		    {
                // Only a message containing "Disk full" raises the full-storage event. Any other
                // IOException is logged.
                if (ex.Message.Contains("Disk full"))
                {
                    LpLogger.LOG_E("Isolated storage is full", ex);
                    FailEventsHandler.OnFullIsolatedStorage();
                }
                else
                {
                    LpLogger.LOG_E("Cant save image to cache", ex);
                }
		    }
			catch (Exception e)
			{
				// Other failures are wrapped and rethrown, unlike IO errors, which are only
				// logged.
				throw new LpCantSaveFileException("Cant save image to cache", e);
			}
		}

		/// <summary>
		/// Returns false instead of throwing when the name cannot be built or the lookup fails, so
		/// an unknown image type counts as absent.
		/// </summary>
		public static bool ImageExists(LPImage lpImage)
		{
			try
			{
				string imageName = GetFileNameForImage(lpImage);
				return !string.IsNullOrEmpty(imageName) && Cache.FileExists(imageName);
			}
			catch (Exception e)
			{
				LpLogger.LOG_E("Cant find image for method ImageExists", e);
			}
			return false;
		}

		/// <summary>
		/// Fills lpImage.image with the file's bytes. A missing file throws inside the try and is
		/// only logged, so callers see no exception and image keeps its previous value.
		/// </summary>
		public static void LoadImage(LPImage lpImage)
		{
			try
			{
				string fileName = GetFileNameForImage(lpImage);

				if (string.IsNullOrEmpty(fileName)) return;

				if (!ImageExists(lpImage))
				{
					throw new LpCantLoadFileException("Could not load lpImage " + lpImage + ". File does not exist.");
				}

				var storage = IsolatedStorageFile.GetUserStoreForApplication();
				var file = storage.OpenFile(fileName, FileMode.Open, FileAccess.Read);
				var fileData = new byte[file.Length];
				using (var reader = new BinaryReader(file))
				{
					int toRead = (int)file.Length;
					int read = 0;

					// Loops because Read may return fewer bytes than asked; a zero result ends it
					// early, leaving the rest of the buffer zeroed.
					while (toRead > 0)
					{
						int bytesRead = file.Read(fileData, read, toRead);
						if (bytesRead == 0) break;

						read += bytesRead;
						toRead -= bytesRead;
					}
				}
				lpImage.image = fileData;
			}
			catch (System.Threading.ThreadAbortException e)
			{
				LpLogger.LOG_W("Cant load image from cache", e);
			}
			catch (Exception e)
			{
				LpLogger.LOG_E("Error while loading image " + lpImage, e);
			}
		}

		/// <summary>
		/// Unlike the other methods, this one does not catch exceptions from GetFileNameForImage.
		/// </summary>
		public static void DeleteImage(LPImage lpImage)
		{
			string fileName = GetFileNameForImage(lpImage);
			if (string.IsNullOrEmpty(fileName)) return;
			Cache.DeleteFile(fileName);
		}

		/// <summary>
		/// Clears every file of the current version, since all keys start with ImageCachePrefix.
		/// </summary>
		public static void DeleteAllImages()
		{
			Cache.DeleteAllFilesWithPrefix(ImageCachePrefix);
		}

		public static void DeleteAllSectionsImages()
		{
			Cache.DeleteAllFilesWithPrefix(ParentSectionImageCachePrefix);
			Cache.DeleteAllFilesWithPrefix(ChildSectionImageCachePrefix);
			Cache.DeleteAllFilesWithPrefix(ChildSectionArrowImageCacheName);
		}

		public static void DeleteAllCardsImages()
		{
			Cache.DeleteAllFilesWithPrefix(CardImageCachePrefix);
			Cache.DeleteAllFilesWithPrefix(PreviewImageCachePrefix);
		}

		public static void DeleteAllDeliveryImages()
		{
			Cache.DeleteAllFilesWithPrefix(MenuCategoryImageCachePrefix);
			Cache.DeleteAllFilesWithPrefix(MenuItemPreviewImageCacheName);
			Cache.DeleteAllFilesWithPrefix(MenuItemBigImageCacheName);
		}

		/// <summary>
		/// Deletes image files whose name starts with "lpImage_" but not with the current version
		/// prefix, e.g. "lpImage_1_preview_5_2" when the version is 2. Failures are only logged.
		/// </summary>
		public static void DeleteGarbage()
		{
			try
			{
				var storage = IsolatedStorageFile.GetUserStoreForApplication();
				var filenames = storage.GetFileNames();
				var garbageFiles = filenames.Where(filename => filename.StartsWith("lpImage_") && !filename.StartsWith(ImageCachePrefix));
				foreach (var filename in garbageFiles)
				{
					storage.DeleteFile(filename);
				}
				storage.Dispose();
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Cant delete garbage", e);
			}
		}
	}
}
