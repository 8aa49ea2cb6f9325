/*
 * Reacts to failures reported during startup and later running: lost network, bad or unexpected
 * server replies, failed tasks, full storage, a changed cache, and user actions that need a
 * restart. The handlers for network, server-reply and full-storage failures return early if the
 * engine is not running, and set a NetworkState. Handlers then stop the engine through
 * StopEngineAndSendEmergencyLogIfNeeded, which sends a crash log only when given text. While
 * Engine.IsInitialLoading() holds they show a first-launch screen; otherwise they queue an
 * ApplicationMessage, usually a restart prompt. DeleteFilesInCache removes the chosen cached data
 * and can replace Engine.Model, so any value needed from the current model must be read before
 * calling it.
 */
using System;

using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.EngineFolder.Tasks;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary.Utils.i18n;
using BackendLibrary.Backend.EngineFolder.Storage;

namespace BackendLibrary.Backend.EngineFolder
{
    /// <summary>
    ///     Handles fail events during application running and taps.
    /// </summary>
    public static class FailEventsHandler
    {
        /// <summary>
        /// Runs even when the engine is not running. It wipes the model and the card and section
        /// images but keeps logs, persistence fields and crash logs, then stops the engine. A crash
        /// log is sent only if log is non-empty.
        /// </summary>
        public static void OnNecessaryTaskFailed(Task task, string log, string message = null) {
            
            // Не сохраняем модель в кэш в случае ошибок задач. Модель может содержать не достоверные данные

            // удаляем все по максимуму - не внушаем доверия пользователю
            DeleteFilesInCache(deleteModel: true, deleteCardsImages: true, deleteSectionsImages: true, deleteLogs: false, deletePersistenceFields: false, deleteCrashLogs: false);
            StopEngineAndSendEmergencyLogIfNeeded(log); 

            // IsInitialLoading decides between the first-launch failure screen and a restart
            // message, and it is checked after Engine.Stop has already run.
            if (Engine.IsInitialLoading())
            {
                LpBackend.Instance.Frontend.ShowFirstLaunchFuckUp(message ?? I18N.FAILED_FIRST_LAUNCH);
            }
            else
            {
                ApplicationMessage.CreatePleaseRestartAppMessage();
            }
        }

        public static void OnNoInternet()
        {
            // Returns early when the engine is not running, the same guard used by the other
            // network and server-reply handlers.
            if (!Engine.IsRunning()) {
                return;
            }

            // On Wi-Fi the failure is handled as Wi-Fi without internet access instead, and the
            // return keeps the no-internet message from also being queued.
            if (LpBackend.Instance.PlatformConfiguration.IsConnectedViaWiFi())
            {
                OnCafeWiFiInternet(false);
                return;
            }
            Engine.NetworkState = NetworkState.NoInternetConnection;
            

            // During initial loading the engine is stopped without log text, so no crash log is
            // sent, and the first-launch no-internet screen is shown. Afterwards only a message is
            // queued and the engine keeps running.
            if (Engine.IsInitialLoading())
            {
                // Не нужно нам посылать requestPing
                StopEngineAndSendEmergencyLogIfNeeded();
                LpBackend.Instance.Frontend.ShowFirstLaunchNoInternet();
            }
            else
            {
                ApplicationMessage.CreateNoInternetMessage();
            }
        }

        /// <summary>
        /// Same handling as OnNoInternet without the Wi-Fi check: a missing reply is treated as
        /// lost connectivity.
        /// </summary>
        public static void OnNoResponse()
        {
            if (!Engine.IsRunning())
            {
                return;
            }

            Engine.NetworkState = NetworkState.NoInternetConnection;

            if (Engine.IsInitialLoading())
            {
                // Не нужно нам посылать requestPing
                StopEngineAndSendEmergencyLogIfNeeded();
                LpBackend.Instance.Frontend.ShowFirstLaunchNoInternet();
            }
            else
            {
                ApplicationMessage.CreateNoInternetMessage();
            }
        }

        public static void OnErrorResponseStatus()
        {
            if (!Engine.IsRunning()) {
                return;
            }

            // The server answered, so the service is marked unavailable rather than the connection
            // lost. Outside initial loading nothing else happens: no message and no engine stop.
            Engine.NetworkState = NetworkState.HasInternetButServiceUnvaliable;

            if (Engine.IsInitialLoading())
            {
                StopEngineAndSendEmergencyLogIfNeeded("Error server status in response");
                LpBackend.Instance.Frontend.ShowFirstLaunchServiceUnavailable();
            }
        }

        public static void OnCafeWiFiInternet(bool proof) {
            if (!Engine.IsRunning()) {
                return;
            }

            Engine.NetworkState = NetworkState.NoInternetConnection;

            // proof true picks the cafe access text; false, which OnNoInternet always passes,
            // picks the check Wi-Fi or change connection text.
            var message = proof ? I18N.CHECK_CAFE_INTERNET_ACCESS : I18N.CHECK_WIFI_INTERNET_ACCESS_OR_CHANGE_CONNECTION;
            // The engine is stopped only during initial loading; later the message is queued while
            // the engine keeps running.
            if (Engine.IsInitialLoading()) {
                StopEngineAndSendEmergencyLogIfNeeded();
                ApplicationMessage.CreateCafeWiFiInternetAtFirstLaunchMessage(message);
            } else {
                ApplicationMessage.CreateCafeWiFiInternetNotAtFirstLaunchMessage(message);
            }
        }

        public static void OnCantPingLpServerButHasInternet() 
        {
            if (!Engine.IsRunning()) {
                return;
            }
            // Internet is reachable but the server cannot be pinged, so the state is service
            // unavailable rather than no connection.
            Engine.NetworkState = NetworkState.HasInternetButServiceUnvaliable;

            if (Engine.IsInitialLoading()) 
            {
                StopEngineAndSendEmergencyLogIfNeeded();
                LpBackend.Instance.Frontend.ShowFirstLaunchServiceUnavailable();
            } 
            else 
            {
                ApplicationMessage.CreateServiceUnavaliableNotFirstLaunchMessage();
            }
        }

        public static void OnNoAvailableNetworks() 
        {
            if (!Engine.IsRunning()) {
                return;
            }
			Engine.NetworkState = NetworkState.NoInternetConnection;

            // With no network at all, both branches ask the user to check connection settings, and
            // only the first-launch branch stops the engine.
            if (Engine.IsInitialLoading()) 
            {
                StopEngineAndSendEmergencyLogIfNeeded();
                ApplicationMessage.CreateCheckConnectionSettingsAtFirstLaunchMessage();
            } 
            else 
            {
                ApplicationMessage.CreateCheckConnectionSettingsNotAtFirstLaunchMessage();
            }
        }

        //client-id not found
        public static void OnNotRegisteredCame() {
            if (!Engine.IsRunning()) {
                return;
            }

            /*
             * Если в хмл пришел тэг ошибки "clientid not found", то мы будем удалять клиент айди и model.dat и запрашивать регистрацию с последующим пингом.
             */
            Engine.NetworkState = NetworkState.NormalConnection;

            // The server replied, hence NormalConnection above. The engine is stopped with a crash
            // log. Then the model, the EngineInitializationsCount and
            // EngineSuccessfullyStartsCount files and the stored client id are deleted, so the
            // next start has no client id.
            StopEngineAndSendEmergencyLogIfNeeded("Not registered came");
            //По сути, в лучшем случае сюда будет приходить только clientid, если при инициализации не удалились предыдущие файлы.
            DeleteFilesInCache(deleteModel: true, deleteCardsImages: false, deleteSectionsImages: false, deleteLogs: false, deletePersistenceFields: false, deleteCrashLogs: false);
            Storage.Cache.DeleteFile("EngineInitializationsCount");
            Storage.Cache.DeleteFile("EngineSuccessfullyStartsCount");

            ModelCache.DeleteClientId();


            if (Engine.IsInitialLoading())
            {
                LpBackend.Instance.Frontend.ShowFirstLaunchFuckUp(I18N.FAILED_FIRST_LAUNCH);
            }
            else
            {
                ApplicationMessage.CreatePleaseRestartAppMessage();
            }

        }

        public static void OnInternalErrorCame() {
            

            if (!Engine.IsRunning()) {
                return;
            }

            Engine.NetworkState = NetworkState.NormalConnection;

            // Only initial loading is treated as fatal here; later an internal error just updates
            // the state and the engine keeps running.
            if (Engine.IsInitialLoading()) {
                StopEngineAndSendEmergencyLogIfNeeded("Internal error came");
                LpBackend.Instance.Frontend.ShowFirstLaunchFuckUp(I18N.FAILED_FIRST_LAUNCH);
            }
        }

        //badrequest
        public static void OnBadRequest(Task task) {
            // не обрабатывать если движок не запущен
            if (!Engine.IsRunning()) {
                return;
            }

            Engine.NetworkState = NetworkState.NormalConnection;

            // A bad request to a SyncTask is fatal in any phase: the engine is stopped, the model
            // deleted and a restart requested. For other tasks the launch fails only during
            // initial loading; otherwise they are left running.
            if (task is SyncTask) {
                StopEngineAndSendEmergencyLogIfNeeded("Bad request came to sync");
                DeleteFilesInCache(deleteModel: true, deleteCardsImages: false, deleteSectionsImages: false, deleteLogs: false, deletePersistenceFields: false, deleteCrashLogs: false);
                ApplicationMessage.CreatePleaseRestartAppMessage();
            } else {
                /*
                     * Если с RegisterTask произошла такая ошибка, то это может быть из-за того, что в запросе указана не полная 
                     * информация о клиенте, и сервер не может обработать запрос. Из-за того что сервер затребует выслать 
                     * полный запрос, приложение будет работать, но пока пользователь не устновит последнюю версию приложения,
                     * будет происходить ошибка 
                     */
                if (Engine.IsInitialLoading()) {
                    StopEngineAndSendEmergencyLogIfNeeded("Bad request came");
                    LpBackend.Instance.Frontend.ShowFirstLaunchFuckUp(I18N.FAILED_FIRST_LAUNCH);
                } 
            }

        }

        //wrongserver
        public static void OnBadServer(string serverRoot) {
            // не обрабатывать если движок не запущен
            if (!Engine.IsRunning()) {
                return;
            }

            Engine.NetworkState = NetworkState.NormalConnection;

            Engine.DoNotAskUserAboutPromoCodeAnymore = false;
            // The new server root is stored in the persistence fields and saved before the wipe.
            // The wipe below keeps the persistence fields, so the stored URL becomes serverRoot.
            Engine.PersistenceFields.ServerUrl = serverRoot;
            Storage.Cache.SavePersistenceFields();



            /*
             * wrong-server - перенаправляемся на другой сервер, сохраняем в базу новый урл, выводим сообщение пользователю
            */
            StopEngineAndSendEmergencyLogIfNeeded("Bad server came");
            DeleteFilesInCache(deleteModel: true, deleteCardsImages: false, deleteSectionsImages: false, deleteLogs: false, deletePersistenceFields: false, deleteCrashLogs: false);
            if (Engine.IsInitialLoading()) {
                LpBackend.Instance.Frontend.ShowFirstLaunchFuckUp(I18N.FAILED_FIRST_LAUNCH);
            }
            else {
                ApplicationMessage.CreatePleaseRestartAppMessage();
            }
        }

        public static void OnFullIsolatedStorage() {
            // не обрабатывать если движок не запущен
            if (!Engine.IsRunning()) {
                return;
            }

            Engine.NetworkState = NetworkState.NormalConnection;

            Engine.DoNotAskUserAboutPromoCodeAnymore = false;
            // Unlike the other handlers, this one also deletes the persistence fields, including a
            // server URL saved by OnBadServer. It shows the low space message rather than a
            // restart prompt.
            StopEngineAndSendEmergencyLogIfNeeded("Full isolated storage");

            // Positional arguments: model, card images, section images, logs, persistence fields,
            // crash logs.
            DeleteFilesInCache(true, true, true, false, true, false);

            ApplicationMessage.CreateLowSpaceMessage();
        }

        /// <summary>
        /// Has no running-engine guard, so it acts even before the engine runs. The crash log
        /// carries the exception message, and everything except crash logs is deleted, including
        /// logs and persistence fields.
        /// </summary>
        public static void OnEngineInitializationFailed(Exception exception) {
            LpLogger.LOG_E("Engine can't start or init", exception);
            StopEngineAndSendEmergencyLogIfNeeded("Engine can't start or init: "+ exception.Message);
            Engine.DoNotAskUserAboutPromoCodeAnymore = false;

            DeleteFilesInCache(true, true, true, true, true, false);

            if (Engine.IsInitialLoading()) {
                LpBackend.Instance.Frontend.ShowFirstLaunchFuckUp(I18N.FAILED_FIRST_LAUNCH);
            }
            else {
                ApplicationMessage.CreatePleaseRestartAppMessage();
            }
        }



        public static void ClearCacheFromDebug() {
            LpLogger.LOG_W("Cache was cleared from Debug");
            StopEngineAndSendEmergencyLogIfNeeded();

            // Positional order is model, card images, section images, logs, persistence fields,
            // crash logs, so logs are deleted and persistence fields kept.
            DeleteFilesInCache(true, true, true, true, false, false);

            // Besides the cache wipe, the same two count files as in OnNotRegisteredCame are
            // removed.
            Storage.Cache.DeleteFile("EngineInitializationsCount");
            Storage.Cache.DeleteFile("EngineSuccessfullyStartsCount");
            Engine.DoNotAskUserAboutPromoCodeAnymore = false;

           // после того как поработали с дебагом надо рестартануть приложение.
            ApplicationMessage.CreatePleaseRestartAppMessage();
        }

        /// <summary>
        /// No cached data goes through DeleteFilesInCache here; only the two count files are
        /// removed before the restart prompt.
        /// </summary>
        public static void OnWipeWithRestartMessage() {
            LpLogger.LOG_W("Restart app dialog shown after wipe");
            // каких-то пределов селфдестракта не требуется
            StopEngineAndSendEmergencyLogIfNeeded();
            Engine.DoNotAskUserAboutPromoCodeAnymore = false;

            Storage.Cache.DeleteFile("EngineInitializationsCount");
            Storage.Cache.DeleteFile("EngineSuccessfullyStartsCount");

            ApplicationMessage.CreatePleaseRestartAppMessage();
        }

        /// <summary>
        /// The model is deleted before the engine stops, and a restart message is queued without
        /// checking IsInitialLoading.
        /// </summary>
        public static void OnFailedDuringInitialLoading() {
            DeleteFilesInCache(deleteModel: true, deleteCardsImages: false, deleteSectionsImages: false, deleteLogs: false, deletePersistenceFields: false, deleteCrashLogs: false);
            Engine.DoNotAskUserAboutPromoCodeAnymore = false;
            StopEngineAndSendEmergencyLogIfNeeded();
            ApplicationMessage.CreatePleaseRestartAppMessage();
        }

        //Эту штчнку нужно вызывается после проверки наличия айдишника в кэше, с последующим удалением модели из кэша, если его там нет
        public static void OnEmptyClientIdDetected() {
            //По сути, сюда будет приходить только clientid, если при инициализации не удалились предыдущие файлы.
            DeleteFilesInCache(deleteModel: true, deleteCardsImages: false, deleteSectionsImages: false, deleteLogs: false, deletePersistenceFields: false, deleteCrashLogs: false);
            // Removes the same two count files as OnNotRegisteredCame but does not call
            // ModelCache.DeleteClientId.
            Engine.DoNotAskUserAboutPromoCodeAnymore = false;
            StopEngineAndSendEmergencyLogIfNeeded();
            Storage.Cache.DeleteFile("EngineInitializationsCount");
            Storage.Cache.DeleteFile("EngineSuccessfullyStartsCount");
            ApplicationMessage.CreatePleaseRestartAppMessage();
        }

        /// <summary>
        /// Only the model is deleted before the stop and the restart prompt; images, logs and
        /// persistence fields stay.
        /// </summary>
        public static void OnModelInCacheWasModifiedManually() {
            LpLogger.LOG_E("Model in cache was modified. Model will be deleted and app will be restarted.");
            DeleteFilesInCache(deleteModel: true, deleteCardsImages: false, deleteSectionsImages: false, deleteLogs: false, deletePersistenceFields: false, deleteCrashLogs: false);
            Engine.DoNotAskUserAboutPromoCodeAnymore = false;
            StopEngineAndSendEmergencyLogIfNeeded();
            
            ApplicationMessage.CreatePleaseRestartAppMessage();
        }

        /// <summary>
        /// The model plus card and section images are deleted; logs and persistence fields stay.
        /// </summary>
        public static void OnChangeCityOnInfoScreen() {
            LpLogger.LOG_W("Preparing to change city (user clicked ChangeCity on InfoScreen).");

            // удаляем модель и картинки
            DeleteFilesInCache(deleteModel: true, deleteCardsImages: true, deleteSectionsImages: true, deleteLogs: false, deletePersistenceFields: false, deleteCrashLogs: false);
            Engine.DoNotAskUserAboutPromoCodeAnymore = false;
            StopEngineAndSendEmergencyLogIfNeeded();
            ApplicationMessage.CreatePleaseRestartAppMessage();
        }

        public static void OnChangeLanguageOnInfoScreen() {
            LpLogger.LOG_W("Preparing to change language (user clicked ChangeLanguage on InfoScreen).");

            // удаляем модель и картинки
            Engine.DoNotAskUserAboutPromoCodeAnymore = Engine.Model.DoNotAskUserAboutPromoCodeAnymore;
            // The flag copy just above must come first: deleting the model replaces Engine.Model
            // with a new Model, and reading the flag afterwards would read the new model's value.
            DeleteFilesInCache(deleteModel: true, deleteCardsImages: true, deleteSectionsImages: true, deleteLogs: false, deletePersistenceFields: false, deleteCrashLogs: false);
            StopEngineAndSendEmergencyLogIfNeeded();
            ApplicationMessage.CreatePleaseRestartAppMessage();
        }

        /// <summary>
        ///     Останавливает движок и если нужно отправляет emergency на дефис.
        /// </summary>
        private static void StopEngineAndSendEmergencyLogIfNeeded(string log = null) {
            // A crash log is sent only for non-null, non-empty text; Engine.Stop runs in every
            // case.
            if (!string.IsNullOrEmpty(log)) {
                InstantLogsSender.CreateAndSendCrashLog (log);
            }
            Engine.Stop();
        }    

        /// <summary>
        /// All flags default to false, so a caller deletes only what it names. Deleting the model
        /// replaces Engine.Model with a new Model, so when deleteModel is true the image loops
        /// below walk the new model's cards, sections and menu.
        /// </summary>
        public static void DeleteFilesInCache(bool deleteModel = false, bool deleteCardsImages = false, bool deleteSectionsImages = false, bool deleteLogs = false, bool deletePersistenceFields = false, bool deleteCrashLogs = false)
        {
            if (deleteModel) {
                EngineUtils.DeleteModelFromRAMAndCache();
            }
            if (deleteLogs) {
                // Удаляем лог файлы из логов
                LogsCache.DeleteAllLogs();
            }

            if (deleteCardsImages)
            {
                // Files are removed, and each card's preview and front-side image references are
                // set to null so the images are not kept in memory.
                ImagesCache.DeleteAllCardsImages();
                //также удаляем все инмемори хранилище лочек
                foreach (var card in Engine.Model.AllCards)
                {
                    card.PreviewImage.image = null;
                    card.FrontsideImage.image = null;
                }
                
            }
            if (deleteSectionsImages) 
            {
                ImagesCache.DeleteAllSectionsImages();
                foreach (var section in Engine.Model.Sections)
                {
                    section.HeaderImage.image = null;
                }
            }
            // deleteCardsImages also covers delivery images and the menu's category and item
            // images; a null menu is skipped.
            if (deleteCardsImages)
            {
                ImagesCache.DeleteAllDeliveryImages();
                if (Engine.Model.Menu != null)
                {
                    foreach (var category in Engine.Model.Menu.Categories)
                    {
                        category.Image.image = null;
                    }
                    //также удаляем все инмемори хранилище лочек
                    foreach (var category in Engine.Model.Menu.Categories)
                    {
                        foreach (var card in category.MenuItems)
                        {
                            card.PreviewImage.image = null;
                            card.BigImage.image = null;
                        }
                    }
                }
            }
            // Persistence fields are deleted only when asked, so most handlers keep a saved server
            // URL.
            if (deletePersistenceFields) 
            {
                Cache.DeletePersistenceFields();
            }

            if (deleteCrashLogs)
            {
                LogsCache.DeleteCrashLogs();
            }
        }
    }
}
