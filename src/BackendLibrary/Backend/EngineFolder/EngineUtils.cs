using System;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.EngineFolder.Tasks;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Utils.i18n;

using System.Threading;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary.Backend.EngineFolder.Storage;

namespace BackendLibrary.Backend.EngineFolder
{
    /// <summary>
    ///     Utility util Engine class.
    /// </summary>
    public static class EngineUtils
    {
        /// <summary>
        ///     Текущее время в Unix timestamp.
        /// </summary>
        /// <value>Текущее время в Unix timestamp.</value>
        public static long CurrentTimestampMilis
        {
            get
            {
                // Milliseconds since the Unix epoch in UTC, cut to a whole number by the cast.
                return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds;
            }

        }

        /// <summary>
        /// Текущее время в Unix timestamp.
        /// </summary>
        public static long CurrentTimestampSeconds
        {
            get
            {
                // Same epoch difference as CurrentTimestampMilis but in whole seconds, for example
                // 1500 ms gives 1.
                return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds;
            }
        }


        /// <summary>
        /// Корректирует значение текущего времени в соответствии с серверным временем,
        /// получаемым в каждом ответе сервера.
        /// </summary>
        /// <param name="currentServerTimestamp">Текущая время на сервере.</param>
        public static void CorrectTime(long currentServerTimestamp)
        {
            // Stored offset is server minus client in milliseconds; the server timestamp must be
            // in milliseconds too, since it is compared with CurrentTimestampMilis.
            Engine.Model.TimeDiffClientServer = currentServerTimestamp - CurrentTimestampMilis;
            // Only a warning when the server is at least a day (86,400,000 ms) ahead; the offset
            // is still used, and a client ahead by any amount is not flagged.
            if (Engine.Model.TimeDiffClientServer >= 24L * 3600 * 1000)
            {
                LpLogger.LOG_W("Too large difference between client and server timestamp");
            }
        }

        /// <summary>
        /// Возвращает текущее "скорректированное" время - серверное если можно
        /// </summary>
        public static long CorrectedCurrentTimestamp
        {
            // Client clock plus the stored offset; for example a client at 1,000,000 with an
            // offset of 5,000 gives 1,005,000.
            get { return CurrentTimestampMilis + Engine.Model.TimeDiffClientServer; }
        }

        /// <summary>
        /// Текущая версия ключа для хэша.
        /// </summary>
        public static string ModelHashKey
        {
            get { return "MODEL_HASH_KEY_PLACEHOLDER"; }
        }

        /// <summary>
        /// Выполняет навигацию после загрузочного окна.
        /// Выбирает, какое окно нужно показать пользователю:
        /// <para> - окно подтверждения телефона, если подтверждение требуется и ещё не выполнено</para>
        /// <para> - окно ввода персональной информации, если её нужно ввести</para>
        /// <para> в остальных случаях - сразу главное окно.</para>
        /// </summary>
        public static void NavigateFromLoadingScreen()
        {
            // Phone confirmation is never shown on the first launch in history, even when it is
            // required and not done, and only when the model holds a confirmation block.
            if (!Engine.IsFirstLaunchInHistory() && Engine.Model.PhoneConfirmation != null && Engine.Model.PhoneConfirmation.IsRequired && !Engine.Model.PhoneConfirmation.IsConfirmed)
            {
                LpBackend.Instance.Frontend.ShowPhoneConfirmationEnterPhoneScreen(Engine.Model.PhoneConfirmation.TextWhyConfirm);
            }
            else if (NeedToEnterPersonalInfo())
            {
                LpBackend.Instance.Frontend.ShowPersonalInfoScreen(false);
                // Analytics logs that this opening of the personal info screen allows neither
                // going back nor account restore, matching the false passed to the screen.
                Engine.Analytics.SCREEN_OPENED(ApplicationScreenType.PersonalInfoScreen,
                       new Blackbox.AnalyticsOption("CAN_GO_BACK", false),
                       new Blackbox.AnalyticsOption("RESTORE_ACCOUNT", false));
                
            }
            else
            {               
                LpBackend.Instance.Frontend.ShowMainScreen();
                // логируем
                Engine.Analytics.SCREEN_OPENED(ApplicationScreenType.MainScreen);
                // The screen starts later, so it shows the hints and the queued messages itself
                // once it is up (MainScreenActivity.OnResume).
            }
        }

        /// <summary>
        /// Moves expired presents and offers from shown cards into hidden cards. A zero expiration
        /// means the card never expires; the comparison uses server-corrected time.
        /// </summary>
        public static void FilterExpiredCards()
        {
            try
            {
                // The model lock keeps the removal and the hidden-list additions together as one
                // step.
                lock (ModelFolder.Model.Lock)
                {
                    Engine.Model.ShownCards.RemoveAll(card =>
                    {
                        if (card is Present) {
                            if(((card as Present).ExpirationTimestamp) != 0 && ((card as Present).ExpirationTimestamp < CorrectedCurrentTimestamp)) {
                                LpLogger.LOG_W("Detected expired present: " + card);
                                Engine.Model.AddCardToHidden(card);
                                return true;
                            }
                        } else if (card is Offer) {
                            if((((card as Offer).ExpirationTimestamp) != 0) && (((card as Offer).ExpirationTimestamp) < CorrectedCurrentTimestamp)) {
                                LpLogger.LOG_W("Detected expired offer: " + card);
                                Engine.Model.AddCardToHidden(card);
                                return true;
                            }
                        }
                        return false;
                    });
                }
            } catch (Exception e)
            {
                LpLogger.LOG_E("Error while filtering expired coupons: " + e);
            }


        }

        /// <summary>
        /// Order matters: an unaccepted EULA forces the screen before any other check, and complete
        /// or already-pending personal info skips it before the feature flags are read.
        /// </summary>
        public static bool NeedToEnterPersonalInfo() {
            if (LpBackend.Instance.NeedToShowEulaText() && !LpBackend.Instance.IsEulaChecked) {
                return true;
            }

            if (Engine.Model.AllPersonalInfoEntered()) {
                return false;
            }

            if (Engine.Model.HasUnsentPersonalInfo) {
                return false;
            }

            if (LpBackend.Instance.IsFeatureActive ("enter-personal-info-at-first-launch")) {
                return true;
            }

            // With the second-launch feature, the screen is shown on every launch except the first
            // in history until the info is entered.
            if (LpBackend.Instance.IsFeatureActive ("enter-personal-info-at-second-launch")) {
                return !Engine.IsFirstLaunchInHistory();
            }

            // Falls back to showing the screen only after the user has validated a bonus card, if
            // that feature is on.
            return LpBackend.Instance.IsFeatureActive ("enter-personal-info-after-validation") &&
                Engine.Model.UserValidatedBonusCard;
        }

        public static void DumpLogsAndBlackBox ()
        {
            LpLogger.DumpLogsToCache();
            Engine.Analytics.BlackBoxAnalytics.DumpBlackBox();
        }

        /// <summary>
        /// The cached file is deleted first, then the in-memory model is replaced with an empty
        /// one, so anything holding the old model object keeps stale data.
        /// </summary>
        public static void DeleteModelFromRAMAndCache() {
            ModelCache.DeleteModel();
            Engine.Model = new ModelFolder.Model();
        }
    }
}
