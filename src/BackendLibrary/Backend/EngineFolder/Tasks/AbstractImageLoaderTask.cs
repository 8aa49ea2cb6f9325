using System;
using System.Runtime.ExceptionServices;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.EngineFolder.Storage;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    /// <summary>
    /// Base of the tasks that fill LPImages: from the images cache when the file is there,
    /// otherwise from the server, and then into the cache.
    /// </summary>
    public abstract class AbstractImageLoaderTask : Task
    {
        /// <summary>
        /// Returns true when the bytes came from the cache. A download that gives no image throws
        /// LpNoResponseException; the callers log it and go on.
        /// </summary>
        protected bool LoadImageFromCacheOrNetwork(LPImage image, bool needToRefreshCardScreen = false)
        {
            bool fromCache = ImagesCache.ImageExists(image);
            if (fromCache)
            {
                ImagesCache.LoadImage(image);
            }
            if (!image.IsLoaded())
            {
                fromCache = false;
                byte[] bytes = null;
                try
                {
                    bytes = ServerRequester.SendGetRequest(DownloadImageRequest.Generate(image),
                        Server.GetServerByUrl(Engine.PersistenceFields.ServerUrl).UrlGet).Result;
                }
                catch (AggregateException ae)
                {
                    ExceptionDispatchInfo.Capture(ae.InnerException).Throw();
                }
                if (!ServerRequester.ImageBytesCorrect(bytes))
                {
                    throw new LpNoResponseException("No image bytes for " + image);
                }
                image.image = bytes;
                ImagesCache.SaveImage(bytes, image);
            }

            // An open card screen shows the new image only when told.
            var card = needToRefreshCardScreen ? LpBackend.Instance.GetCard(image.CardId) : null;
            if (card != null)
            {
                LpBackend.Instance.Frontend.OnCouponImageLoaded(card);
            }
            return fromCache;
        }
    }
}
