using System;
using System.IO;
using BackendLibrary.Backend.Blackbox;
using BackendLibrary.Backend.EngineFolder.Storage;
using BackendLibrary.Backend.EngineFolder.Tasks;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary.SocialNetworks;

namespace BackendLibrary.Backend.EngineFolder
{
    /// <summary>
    /// The model, the message centre and the worker that runs every task. Start loads the cache
    /// and queues the start sequence; a launch without a cached model registers when there is no
    /// client id and loads texts and partner info before the sync.
    /// </summary>
    public static class Engine
    {
        private const string EngineInitializationsCountFileName = "EngineInitializationsCount";
        private const string EngineSuccessfullyStartsCountFileName = "EngineSuccessfullyStartsCount";
        private const string FirstLoadingCompletedFileName = "FirstLoadingCompleted";

        private static readonly object StateLock = new object();
        private static volatile bool _isRunning;
        private static volatile bool _isLoading;
        private static volatile bool _isFirstLaunch;
        private static int _successfulStartsBefore;
        private static PersistenceFields _persistenceFields;

        public static Model Model { get; set; } = new Model();
        public static MessageCenter MessageCenter { get; private set; } = new MessageCenter();
        public static Analytics Analytics { get; } = new Analytics(new BlackBoxAnalytics(), new GoogleAnalytics());
        public static NetworkState NetworkState { get; set; }

        /// <summary>
        /// Carried over to the model of the next first launch, since the model itself is wiped.
        /// </summary>
        public static bool DoNotAskUserAboutPromoCodeAnymore { get; set; }

        public static PersistenceFields PersistenceFields
        {
            get
            {
                return _persistenceFields ?? (_persistenceFields =
                    Cache.LoadObject(Cache.PersistenceFieldsFileName, typeof(PersistenceFields)) as PersistenceFields
                    ?? new PersistenceFields
                    {
                        ServerUrl = LpBackend.Instance.PlatformConfiguration.ServerUrl,
                        PartnerId = LpBackend.Instance.PlatformConfiguration.PartnerId
                    });
            }
        }

        /// <summary>
        /// Keyed hash of the serialized model; a cached model whose stored hash differs was changed
        /// from outside.
        /// </summary>
        public static string ModelHash
        {
            get { return MD5.GetMD5Hash(Cache.Serialize(Model) + EngineUtils.ModelHashKey); }
        }

        /// <summary>
        /// The loading is over but a question on the loading screen is still open; LpBackend leaves
        /// the screen when it ends.
        /// </summary>
        public static bool IsLeavingLoadingScreenDelayed { get; private set; }

        public static bool IsRunning()
        {
            return _isRunning;
        }

        /// <summary>
        /// The loading of a launch without a cached model; its failures show the first launch
        /// screens.
        /// </summary>
        public static bool IsInitialLoading()
        {
            return _isLoading && _isFirstLaunch;
        }

        public static bool IsFirstLaunch()
        {
            return _isFirstLaunch;
        }

        /// <summary>
        /// No start has ever completed (the counters are reset when the client has to register
        /// again).
        /// </summary>
        public static bool IsFirstLaunchInHistory()
        {
            return _successfulStartsBefore == 0;
        }

        /// <summary>
        /// A second call while the engine runs only leaves the loading screen again once loading is
        /// over.
        /// </summary>
        public static void Start()
        {
            lock (StateLock)
            {
                if (_isRunning)
                {
                    if (!_isLoading)
                    {
                        EngineUtils.NavigateFromLoadingScreen();
                    }
                    return;
                }
                _isRunning = true;
                _isLoading = true;
                _isFirstLaunch = !Cache.FileExists(FirstLoadingCompletedFileName);
            }
            MessageCenter = new MessageCenter();
            IsLeavingLoadingScreenDelayed = false;
            NetworkState = NetworkState.NormalConnection;
            ScheduleTask(new EngineActionTask("InitializeEngineTask", Initialize));
        }

        public static void Stop()
        {
            _isRunning = false;
            TaskDispatcher.Destroy();
        }

        public static void Restart()
        {
            Stop();
            LpBackend.Instance.Frontend.RestartApplication();
            Start();
        }

        private static void Initialize()
        {
            try
            {
                _persistenceFields = null;
                int initializationsCount = ReadCounter(EngineInitializationsCountFileName) + 1;
                Cache.SaveStringToFile(initializationsCount.ToString(), EngineInitializationsCountFileName, FileMode.Create);
                _successfulStartsBefore = ReadCounter(EngineSuccessfullyStartsCountFileName);
                LpLogger.LOG_I("Engine initialization " + initializationsCount + ", successful starts: " + _successfulStartsBefore);

                if (_isFirstLaunch)
                {
                    Model = new Model { DoNotAskUserAboutPromoCodeAnymore = DoNotAskUserAboutPromoCodeAnymore };
                }
                else if (!ModelCache.LastClientIdExist())
                {
                    FailEventsHandler.OnEmptyClientIdDetected();
                    return;
                }
                else
                {
                    ModelCache.LoadModel();
                }
                if (ModelCache.LastClientIdExist())
                {
                    Model.ClientId = ModelCache.GetLastClientId();
                }
            }
            catch (Exception exception)
            {
                FailEventsHandler.OnEngineInitializationFailed(exception);
                return;
            }
            // LoadModel stops the engine when the cached model was modified.
            if (!IsRunning()) return;

            ScheduleTask(new SendCrashLogsTask());
            // A new model registers even with a saved client id: the server gives that client's ids and flags back.
            if (_isFirstLaunch)
            {
                ScheduleStartTask(new RegisterTask(), 10);
                ScheduleStartTask(new GetI18NTask(), 20);
                ScheduleStartTask(new GetPartnerInfoTask(), 30);
            }
            ScheduleStartTask(new SyncTask(), 50);
            ScheduleTask(new LoadNecessaryImagesTask(50, 100) { IsNecessaryTask = true });
            ScheduleTask(new EngineActionTask("LoadingCompletedTask", OnLoadingCompleted) { IsNecessaryTask = true });
        }

        private static void ScheduleStartTask(Task task, int progressWhenDone)
        {
            task.IsNecessaryTask = true;
            ScheduleTask(task);
            ScheduleTask(new EngineActionTask("UpdateLoadingProgressTask",
                () => LpBackend.Instance.Frontend.SetLoadingScreenProgressBarValue(progressWhenDone)));
        }

        private static void OnLoadingCompleted()
        {
            ModelCache.SaveClientId();
            ModelCache.SaveModel();
            Cache.SaveStringToFile("1", FirstLoadingCompletedFileName, FileMode.Create);
            Cache.SaveStringToFile((_successfulStartsBefore + 1).ToString(), EngineSuccessfullyStartsCountFileName, FileMode.Create);
            _isLoading = false;
            _isFirstLaunch = false;

            // On a new phone the user may first move the points from the old one.
            if (IsFirstLaunchInHistory() && Model.IsFeatureActive("restore-points-screen"))
            {
                ApplicationMessage.CreateAskRestorePointsAtFirstInstallMessage();
                return;
            }
            ContinueLoadingCompletedMethod();
        }

        /// <summary>
        /// The first start in history shows the slideshow, which leaves the loading screen when it
        /// ends.
        /// </summary>
        public static void ContinueLoadingCompletedMethod()
        {
            // A screen started now would cover the dialog and it could not be answered.
            IsLeavingLoadingScreenDelayed = MessageCenter.IsMessageShowingOrPreparingToShow;
            if (IsLeavingLoadingScreenDelayed)
            {
                return;
            }
            if (IsFirstLaunchInHistory())
            {
                LpBackend.Instance.Frontend.ShowSlideshowScreen();
            }
            else
            {
                EngineUtils.NavigateFromLoadingScreen();
            }
        }

        private static int ReadCounter(string fileName)
        {
            int count;
            return int.TryParse(Cache.LoadFileToString(fileName), out count) ? count : 0;
        }

        public static void ScheduleTask(Task task)
        {
            var dispatcher = RunningDispatcher(task);
            if (dispatcher != null) dispatcher.AddTask(task);
        }

        public static void ScheduleTaskImmediately(Task task)
        {
            var dispatcher = RunningDispatcher(task);
            if (dispatcher != null) dispatcher.AddTaskImmediately(task);
        }

        public static void ScheduleSaveModelImmediately(bool isNecessaryTask = false)
        {
            ScheduleTaskImmediately(new EngineActionTask("SaveModelTask", ModelCache.SaveModel) { IsNecessaryTask = isNecessaryTask });
        }

        /// <summary>
        /// A full refresh: sync, then section images, then the main screen.
        /// </summary>
        public static void ScheduleUberSync()
        {
            ScheduleTask(new SyncTask());
            ScheduleTask(new LoadNecessaryImagesTask());
            ScheduleTask(new RefreshMainScreenTask());
        }

        public static void ScheduleLoadLpImage(LPImage image)
        {
            var task = new LoadImageTask(image);
            var dispatcher = RunningDispatcher(task);
            if (dispatcher != null) dispatcher.AddBabushkaPriorityTask(task);
        }

        private static TaskDispatcher RunningDispatcher(Task task)
        {
            if (IsRunning()) return TaskDispatcher.Instance();
            LpLogger.LOG_W("Engine is not running, task dropped: " + task);
            return null;
        }
    }
}
