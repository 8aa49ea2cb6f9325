/*
 * Turns UI events into engine work. Handlers read or change Engine.Model under Model.Lock, then
 * schedule a save, a sync or a task. Many also queue dialogs through ApplicationMessage and tell
 * the IFrontend set by Initialize which screen to show. The single Instance must exist before any
 * member that uses Frontend or PlatformConfiguration. The query properties read straight through
 * to Engine.Model and the partner info. Card validations become pending actions that are saved at
 * once and sent with a later sync. Hints go through HintsCenter and appear only over the screen
 * they belong to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BackendLibrary.Backend.Blackbox;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.EngineFolder.Storage;
using BackendLibrary.Backend.EngineFolder.Tasks;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.Utils;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary.Frontend;
using BackendLibrary.PlatformConfiguration;
using BackendLibrary.QuestionProxy;
using BackendLibrary.SocialNetworks;
using BackendLibrary.Utils.i18n;

namespace BackendLibrary
{
    /// <summary>
    /// The backend as the UI sees it: what the screens show, and one entry point for each thing the
    /// user does, which it turns into engine tasks, messages and screens.
    /// </summary>
    public class LpBackend
    {
        /// <summary>
        /// Null until the first Initialize, which IsEngineRunning checks. Once set, the same object
        /// is reused on every later Initialize.
        /// </summary>
        public static LpBackend Instance { get; private set; }

        /// <summary>
        /// Replaced on every Initialize, so handlers always call the frontend passed most recently.
        /// </summary>
        public IFrontend Frontend { get; private set; }
        public IPlatformConfiguration PlatformConfiguration { get; private set; }
        /// <summary>
        /// Not read by ShowHint, which asks Frontend.GetCurrentScreenType instead.
        /// </summary>
        public ApplicationScreenType CurrentScreenType { get; set; }

        /// <summary>
        /// The sync's text that asks for the promo code, for the message where it is entered.
        /// </summary>
        public string TextToAskPromoCode { get; set; }

        /// <summary>
        /// Set by OnExitFromPresentValidationScreen. ShowMainScreenHints clears it once the hint
        /// appears in ShownHints, so the hint keeps being retried until then.
        /// </summary>
        private bool _isExitPresentValidationHintWaiting;

        /// <summary>
        /// Called on every resume of the launcher: the first call makes the backend, later ones only
        /// take the new frontend and configuration; the engine is started by OnApplicationStarted.
        /// </summary>
        public static void Initialize(IPlatformConfiguration platformConfiguration, IFrontend frontend)
        {
            // Only the first call builds the backend, so state such as the waiting-hint flag and
            // TextToAskPromoCode survives later calls.
            if (Instance == null)
            {
                Instance = new LpBackend();
            }
            Instance.PlatformConfiguration = platformConfiguration;
            Instance.Frontend = frontend;
        }

        public static bool IsEngineRunning()
        {
            // Returns false before Initialize, even if the static Engine is running.
            return Instance != null && Engine.IsRunning();
        }

        #region queries

        private static PartnerInfo Info
        {
            // A model without partner info gives a new empty PartnerInfo, so the properties below
            // never dereference null. Because a fresh object is built on each read, nothing set on
            // it is kept.
            get { return Engine.Model.PartnerInfo ?? new PartnerInfo(); }
        }

        public int PartnerId => Engine.PersistenceFields.PartnerId;
        public string ServerUrl => Engine.PersistenceFields.ServerUrl;
        public int Points => Engine.Model.Points;
        public int PublicId => Engine.Model.PublicId;
        /// <summary>
        /// ToList gives the caller its own list, built anew on each read, so iterating it is not
        /// affected by later changes to the model's sections.
        /// </summary>
        public List<Section> Sections => Engine.Model.SortedSections.ToList();
        public Menu Menu => Engine.Model.Menu;
        public bool IsEulaChecked => Engine.Model.IsEulaChecked;
        public bool IsSubscribedToPush => Engine.Model.SubscriptionToPush;
        public bool NeedToShowChangeCityButton => Engine.Model.MultiCity;
        public bool NeedToShowChangeLanguageButton => Engine.Model.MultiLanguage;
        public string TechSupportPhoneToCall => Info.TechSupportPhoneToCall;
        public string TechSupportPhoneToShow => Info.TechSupportPhoneToShow;
        public string TextAboutApp => Info.TextAboutApp;
        public string TextAboutPartner => Info.TextAboutPartner;
        public string TextEnterPersonalInfo => Info.TextEnterPersonalInfo;
        public string EulaText => Info.EulaText;
        public string PhonePrefix => Info.PhonePrefix;
        /// <summary>
        /// Reads the partner's MinimalFeedbackRatingWithoutComment under a different name.
        /// </summary>
        public int MinimalFeedbackAfterBCRatingWithoutComment => Info.MinimalFeedbackRatingWithoutComment;
        public List<Question> PersonalInfoQuestions => Info.Questions;
        public SocialAccount FacebookAccount => Engine.Model.FacebookAccount;
        public SocialAccount VkontakteAccount => Engine.Model.VkontakteAccount;
        public SocialAccount OdnoklassnikiAccount => Engine.Model.OdnoklassnikiAccount;
        public SocialAccount TwitterAccount => Engine.Model.TwitterAccount;

        /// <summary>
        /// The form of the option the user chose for the order, delivery or pick-up.
        /// </summary>
        public List<Question> DeliveryQuestions =>
            Menu == null ? null : Menu.Type == Menu.MenuType.PickUp ? Menu.PickUpFormQuestions : Menu.DeliveryQuestions;

        /// <summary>
        /// Chooses between the pick-up and delivery texts the same way DeliveryQuestions chooses
        /// its form.
        /// </summary>
        public string DeliveryFormText =>
            Menu == null ? null : Menu.Type == Menu.MenuType.PickUp ? Menu.PickUpFormText : Menu.DeliveryFormText;

        public Card GetCard(int cardId)
        {
            return Engine.Model.GetCard(cardId);
        }

        public MenuCategory GetMenuCategory(int categoryId)
        {
            return MenuCategory.FindCategoryById(categoryId);
        }

        public MenuCard GetMenuItem(int menuItemId)
        {
            // Returns null when there is no menu, and otherwise whatever the menu's lookup
            // returns.
            return Menu == null ? null : Menu.FindMenuItemById(menuItemId);
        }

        public Message GetMessageById(long messageId)
        {
            return Engine.MessageCenter.GetMessageById(messageId);
        }

        public bool IsFeatureActive(string feature)
        {
            return Engine.Model.IsFeatureActive(feature);
        }

        /// <summary>
        /// BlackBerry's Android runtime reports RIM as the maker; it gets the plain HTTP requester.
        /// </summary>
        public bool IsBlackBerry()
        {
            return string.Equals(PlatformConfiguration.AndroidManufacturer, "RIM", StringComparison.OrdinalIgnoreCase);
        }

        public bool NeedToShowEulaText()
        {
            // A missing or empty EULA text means the EULA checkbox does not block
            // OnClickedNextButtonOnPersonalInfoScreen.
            return !string.IsNullOrEmpty(EulaText);
        }

        public bool NeedToShowDeliveryEulaText()
        {
            // This is the same rule for the delivery form.
            // OnClickedCompleteCheckoutButtonOnDeliveryFormScreen requires the checkbox only when
            // this returns true.
            return Menu != null && !string.IsNullOrEmpty(Menu.DeliveryEula);
        }

        public bool IsLoggedIn(SocialAccount.SocialNetworkType type)
        {
            // Takes the first of the four accounts whose Type matches. An account with an empty or
            // null access token counts as logged out, just like a missing account.
            var account = new[] { FacebookAccount, VkontakteAccount, OdnoklassnikiAccount, TwitterAccount }
                .FirstOrDefault(a => a != null && a.Type == type);
            return account != null && !string.IsNullOrEmpty(account.AccessToken);
        }

        #endregion

        #region application

        public void OnApplicationStarted()
        {
            // Read before Start, so the opening is counted in analytics only when the engine was
            // not already running.
            bool wasRunning = Engine.IsRunning();
            // A second start while running only leaves the loading screen again.
            Engine.Start();
            if (!wasRunning)
            {
                Engine.Analytics.APPLICATION_OPENED();
            }
        }

        /// <summary>
        /// Called more than once on the way out; only the first call saves and stops. A model still
        /// being loaded is not saved.
        /// </summary>
        public void OnApplicationClosed()
        {
            if (!Engine.IsRunning())
            {
                return;
            }
            Engine.Analytics.APPLICATION_CLOSED();
            // Logs and the black box are dumped before the model is saved and the engine is
            // stopped.
            EngineUtils.DumpLogsAndBlackBox();
            if (!Engine.IsInitialLoading())
            {
                ModelCache.SaveModel();
            }
            // After Stop, IsRunning is false, which turns later calls into no-ops at the check
            // above.
            Engine.Stop();
        }

        public void NavigateFromLoadingScreen()
        {
            EngineUtils.NavigateFromLoadingScreen();
        }

        public void OnMessageStartShowing(long messageId)
        {
            Engine.MessageCenter.OnMessageStartShowing(messageId);
        }

        /// <summary>
        /// The dialogs report their end more than once; after the first the next message is shown,
        /// or the main screen hints when no message waits.
        /// </summary>
        public void OnMessageEndShowing(long messageId)
        {
            // Looked up before OnMessageEndShowing so the check below can tell a first report,
            // where the message is still known, from a repeated one.
            bool wasQueued = Engine.MessageCenter.GetMessageById(messageId) != null;
            Engine.MessageCenter.OnMessageEndShowing(messageId);
            if (!wasQueued)
            {
                return;
            }
            // Once the queue is empty, the main screen hints get their turn. Otherwise the next
            // queued message is shown, and the hints wait.
            if (Engine.MessageCenter.Messages.Count == 0)
            {
                ShowMainScreenHints();
            }
            else
            {
                Engine.MessageCenter.TryToShowNextMessage();
            }
            // If leaving the loading screen was delayed, the loading completion resumes after this
            // message has ended.
            if (Engine.IsLeavingLoadingScreenDelayed)
            {
                Engine.ContinueLoadingCompletedMethod();
            }
        }

        public void SetDeviceToken(string token)
        {
            // Writes to the model go under Model.Lock here as everywhere in this class. An
            // immediate save follows so the token is persisted.
            lock (Model.Lock)
            {
                Engine.Model.DeviceToken = token;
            }
            Engine.ScheduleSaveModelImmediately();
            // The token reaches the server only through a sync, which waits until the device is
            // registered.
            ScheduleSyncIfRegistered();
        }

        public void PushMessageReceivedWhileAppOpened(string text)
        {
            // The pushed text is queued as a text-only message, and then an uber sync is
            // scheduled.
            Engine.MessageCenter.AddMessage(ServerMessage.CreateTextOnly(text, 0));
            Engine.ScheduleUberSync();
        }

        #endregion

        #region main screen and cards

        public void OnClickedCardOnMainScreen(int cardId)
        {
            // A card id missing from the model, such as a stale click, is logged and ignored.
            Card card = GetCard(cardId);
            if (card == null)
            {
                LpLogger.LOG_W("Clicked card that is not in the model: " + cardId);
                return;
            }
            Engine.Analytics.MAIN_SCREEN_CARD_PRESSED(card);
            // The screens of these cards show the card's big image.
            if ((card is Coupon || card is PayWithPointsCard || card is InviteFriendCard) && !card.FrontsideImage.IsLoaded())
            {
                Engine.ScheduleLoadLpImage(card.FrontsideImage);
            }
            // The first matching case wins, so a card that is also an instance of an earlier
            // case's type gets that earlier screen. A card of none of these types opens nothing.
            switch (card)
            {
                case Present present:
                    Frontend.ShowPresentScreen(present);
                    break;
                case Offer offer:
                    Frontend.ShowOfferScreen(offer);
                    break;
                case PayBySmsCard payBySmsCard:
                    Frontend.ShowPayBySmsCardScreen(payBySmsCard);
                    break;
                case BonusCard bonusCard:
                    // The dot is hidden because OnClickedNextButtonOnSumInputScreen accepts only
                    // whole numbers.
                    Frontend.ShowSumInputScreen(false, bonusCard.PreviewText, bonusCard);
                    break;
                case DiscountCard discountCard:
                    // The discount card's QR string is built at click time from the corrected
                    // current timestamp. Missing validation information is replaced through
                    // ValidationInformationOf.
                    Frontend.ShowDiscountCardValidationScreen(discountCard.PreviewText, discountCard.CardNumber,
                        OldQRCodeGenerator.GenerateDiscountCardQrcodeString(discountCard.Id, discountCard.Discount,
                            ValidationInformationOf(discountCard.ValidationInformation), EngineUtils.CorrectedCurrentTimestamp));
                    break;
                case PayWithPointsCard payWithPointsCard:
                    Frontend.ShowPayWithPointsCardScreen(payWithPointsCard);
                    break;
                case ShowQRCodeCard showQrCodeCard:
                    Frontend.ShowQRCodeCardValidationScreen(showQrCodeCard.TextToShow, showQrCodeCard.QrCodeString, showQrCodeCard);
                    break;
                case InviteFriendCard inviteFriendCard:
                    // A friend's promo code that has run out is made anew.
                    var promoCode = Engine.Model.InviteFriendPromoCode;
                    // A missing code counts as expired. The task only runs in the background, and
                    // the screen below opens at once.
                    if (promoCode == null || promoCode.ExpirationTimestamp < EngineUtils.CorrectedCurrentTimestamp)
                    {
                        Engine.ScheduleTask(new GeneratePromoCodeTask());
                    }
                    // Partners of the IxteNix flavour describe the invitation on a screen of its own first.
                    if (IsFeatureActive("ixtenix-invite-friend"))
                    {
                        Frontend.ShowIxteNixInviteFriendDescriptionScreen(inviteFriendCard);
                    }
                    else
                    {
                        Frontend.ShowInviteFriendScreen(inviteFriendCard);
                    }
                    break;
                case FollowGroupVkontakteCard vkontakteCard:
                    Frontend.ShowFollowGroupVkontakteScreen(vkontakteCard);
                    break;
                case FollowGroupFacebookCard facebookCard:
                    Frontend.ShowFollowGroupFacebookScreen(facebookCard);
                    break;
                case AddReviewTripadvisorCard tripadvisorCard:
                    Frontend.ShowFollowTripadvisorScreen(tripadvisorCard);
                    break;
                case MakeCallCard makeCallCard:
                    Frontend.ShowMakeCallCardScreen(makeCallCard);
                    break;
                case OpenUrlCard openUrlCard:
                    Frontend.ShowOpenUrlCardScreen(openUrlCard);
                    break;
                case PosOnMapCard posOnMapCard:
                    Frontend.ShowPosOnMapCardScreen(posOnMapCard);
                    break;
                case FormCard formCard:
                    Frontend.ShowFormCardScreen(formCard);
                    break;
            }
        }

        /// <summary>
        /// The bonus card hint first, then the first present hint, each once; then the hint waiting
        /// since a present's validation screen was left.
        /// </summary>
        public void ShowMainScreenHints()
        {
            // Each call to ShowHint is checked against the current screen, and HintsCenter decides
            // whether the hint still needs showing.
            if (Engine.Model.BonusCard != null)
            {
                ShowHint(HintType.MainScreenBonusCard, ApplicationScreenType.MainScreen, Frontend.ShowBonusCardHintOnMainScreen);
            }
            // Runs only when at least one shown card is a Present.
            if (Engine.Model.ShownCards.OfType<Present>().Any())
            {
                ShowHint(HintType.MainScreenFirstPresent, ApplicationScreenType.MainScreen, Frontend.ShowFirstPresentHintOnMainScreen);
            }
            if (_isExitPresentValidationHintWaiting)
            {
                ShowHint(HintType.MainScreenDoNotForgetBonusCard, ApplicationScreenType.MainScreen,
                    Frontend.ShowExitPresentValidationHintOnMainScreen);
                // If the main screen was not current, ShowHint returned early, so the hint type is
                // not yet in ShownHints. The flag then stays true, and the next call to
                // ShowMainScreenHints tries again.
                _isExitPresentValidationHintWaiting = !Engine.Model.ShownHints.Contains(HintType.MainScreenDoNotForgetBonusCard);
            }
        }

        public void OpenUrl(string url, bool openInFullBrowser)
        {
            Frontend.OpenUrl(url, openInFullBrowser);
        }

        public void MakeCallToTechsupport()
        {
            Frontend.MakeCall(TechSupportPhoneToCall);
        }

        #endregion

        #region presents

        public void OnPresentScreenOpened(int cardId)
        {
            // Logged before the checks, so every opening of a card screen is counted, not only
            // those of presents for points.
            Engine.Analytics.SCREEN_OPENED(ApplicationScreenType.CardScreen, new AnalyticsOption(AnalyticsOption.CardId, cardId));
            var present = GetCard(cardId) as Present;
            // No hint is shown for a card that is not a Present, for a present not bought with
            // points, or when points are hidden everywhere.
            if (present == null || !present.IsCardForPoints() || IsFeatureActive("hide_points_everywhere"))
            {
                return;
            }
            // For example, with 40 points and a price of 100, the points hint is shown; with 150
            // points, the how-to-get hint is shown instead.
            if (Points < present.GetPrice())
            {
                ShowHint(HintType.PresentScreenPoints, ApplicationScreenType.CardScreen,
                    hint => Frontend.ShowPointsHintOnPresentScreen(cardId, hint));
            }
            else
            {
                ShowHint(HintType.PresentScreenHowToGetPresent, ApplicationScreenType.CardScreen,
                    hint => Frontend.ShowGetPresentHintOnPresentScreen(cardId, hint));
            }
        }

        /// <summary>
        /// A present of the menu is redeemed remotely; with the teaspoon integration the till
        /// validates it.
        /// </summary>
        public void OnClickedGetPresentOnPresentScreen(int cardId)
        {
            var present = GetCard(cardId) as Present;
            if (present == null)
            {
                return;
            }
            // The teaspoon feature is checked first, so under teaspoon even a present from the
            // menu goes through the teaspoon message.
            if (IsFeatureActive("teaspoon-integration"))
            {
                ApplicationMessage.CreateRedeemTeaspoonMessage(present);
            }
            else if (present.IsCardFromMenu())
            {
                ApplicationMessage.CreateRedeemRemotePresentMessage(present);
            }
            else
            {
                ApplicationMessage.CreateRedeemPresentMessage(present);
            }
        }

        /// <summary>
        /// These three confirmations lead to the same local validation, which shows a QR code.
        /// </summary>
        public void OnClickedProceedButtonOnRedeemMessageBoxOnPresentScreen(int presentId)
        {
            ValidatePresent(presentId);
        }

        public void OnClickedProceedButtonOnTeaspoonRedeemMessageBoxOnPresentScreen(int presentId)
        {
            ValidatePresent(presentId);
        }

        public void OnClickedOkButtonOnTeaspoonRedeemAnotherPresent(int presentId)
        {
            ValidatePresent(presentId);
        }

        public void OnClickedProceedButtonOnRedeemRemoteMessageBoxOnPresentScreen(int presentId)
        {
            // Remote redemption stores a pending action with amount 0 and shows no validation
            // screen. The success message follows at once, and the uber sync sends the action.
            AddPendingAction(PendingType.RemotePresentValidation, presentId, 0, EngineUtils.CorrectedCurrentTimestamp);
            ApplicationMessage.CreateRedeemPresentSuccessMessage();
            Engine.ScheduleUberSync();
        }

        /// <summary>
        /// The validation goes to the server with the next sync; the code the cashier reads is the
        /// present's own one when it has it.
        /// </summary>
        private void ValidatePresent(int presentId)
        {
            var present = GetCard(presentId) as Present;
            if (present == null)
            {
                return;
            }
            // One timestamp is used for both the pending action and the generated QR string, so
            // both carry the same time.
            long timestamp = EngineUtils.CorrectedCurrentTimestamp;
            AddPendingAction(PendingType.PresentValidation, presentId, 0, timestamp);
            string qrCode = !string.IsNullOrEmpty(present.QrCodeString) ? present.QrCodeString
                : OldQRCodeGenerator.GeneratePresentCardQrcodeString(present.Id,
                    ValidationInformationOf(present.ValidationInformation), timestamp);
            Frontend.ShowPresentValidationScreen(present, present.PreviewText, qrCode, true, present.DigitalValidationCode);
        }

        public void OnValidationScreenOpened()
        {
            Engine.Analytics.SCREEN_OPENED(ApplicationScreenType.CardValidationScreen);
        }

        public void OnValidationScreenClosed(Card card)
        {
            // A null card is reported as card id -1.
            Engine.Analytics.SCREEN_CLOSED(ApplicationScreenType.CardValidationScreen,
                new AnalyticsOption(AnalyticsOption.CardId, card == null ? -1 : card.Id));
        }

        /// <summary>
        /// With the teaspoon integration the user may take the same present once more.
        /// </summary>
        public void OnClickedDoneButtonOnPresentValidationScreen(int cardId)
        {
            if (!IsFeatureActive("teaspoon-integration"))
            {
                ApplicationMessage.CreateLeavePresentValidationMessage(cardId);
                return;
            }
            // The callback runs when the teaspoon leave message calls it. It first does the normal
            // exit, then offers the same present again if it is still among the shown cards.
            ApplicationMessage.CreateTeaspoonLeaveValidationMessage(() =>
            {
                OnExitFromPresentValidationScreen(cardId);
                var present = Engine.Model.GetCardFromShown(cardId) as Present;
                if (present != null)
                {
                    ApplicationMessage.CreateRedeemAnotherOnePresentTeaspoonMessage(present);
                }
            });
        }

        public void OnExitFromPresentValidationScreen(int presentId)
        {
            // The sync is scheduled right away so the validation stored as a pending action goes
            // out.
            Frontend.ShowMainScreen();
            Engine.ScheduleUberSync();
            // The main screen starts later and shows the hint itself.
            _isExitPresentValidationHintWaiting = true;
        }

        #endregion

        #region loyalty cards

        public void OnBonusCardSumInputScreenOpened()
        {
            Engine.Analytics.SCREEN_OPENED(ApplicationScreenType.SumInputScreen);
            ShowHint(HintType.SumScreenHowToUseBonusCard, ApplicationScreenType.SumInputScreen,
                Frontend.ShowValidateBonusCardHintOnSumInputScreen);
        }

        public void OnClickedToPayWithPoints()
        {
            // Without a pay-with-points card in the model, the click does nothing.
            var card = Engine.Model.PayWithPointsCard;
            if (card != null)
            {
                Frontend.ShowSumInputScreen(false, card.ShortTitle, card);
            }
        }

        /// <summary>
        /// For the bonus card the sum is the purchase; for the pay-with-points card it is the points
        /// to pay, which the user confirms first.
        /// </summary>
        public void OnClickedNextButtonOnSumInputScreen(string sumText, Card card)
        {
            int sum;
            // Inputs such as "12.5", "abc", "0", "-3" or values beyond int.MaxValue are dropped
            // silently; "250" gives 250.
            if (!int.TryParse(sumText, out sum) || sum <= 0)
            {
                return;
            }
            // Taken before the confirmation dialog, so the pay-with-points action carries the time
            // of the Next click, not of the confirmation.
            long timestamp = EngineUtils.CorrectedCurrentTimestamp;
            var bonusCard = card as BonusCard;
            if (bonusCard != null)
            {
                // A bonus card needs no confirmation, so its pending action is stored immediately.
                AddPendingAction(PendingType.BonusCardValidation, bonusCard.Id, sum, timestamp);
                Frontend.ShowBonusCardValidationScreen(bonusCard.PreviewText, sumText,
                    OldQRCodeGenerator.GenerateBonusCardQrcodeString(bonusCard.Id, sum, bonusCard.Multiplier,
                        ValidationInformationOf(bonusCard.ValidationInformation), timestamp));
                return;
            }
            var payWithPointsCard = card as PayWithPointsCard;
            if (payWithPointsCard == null)
            {
                return;
            }
            // The message shows the title and the entered text, for example "Coffee: 30". The
            // closure captures sum and timestamp for when the user confirms.
            ApplicationMessage.CreateProceedPayWithPointsMessage(payWithPointsCard.ShortTitle + ": " + sumText, () =>
            {
                AddPendingAction(PendingType.PayWithPointsValidation, payWithPointsCard.Id, sum, timestamp);
                Frontend.ShowPayWithPointsCardValidationScreen(payWithPointsCard, payWithPointsCard.ShortTitle,
                    OldQRCodeGenerator.GeneratePayWithPointsCardQrcodeString(payWithPointsCard.Id, sum, payWithPointsCard.Multiplier,
                        ValidationInformationOf(payWithPointsCard.ValidationInformation), sum, timestamp));
            });
        }

        /// <summary>
        /// These two validations stored pending actions, so leaving their screens schedules a sync.
        /// </summary>
        public void OnClickedDoneButtonOnBonusCardValidationScreen()
        {
            Frontend.ShowMainScreen();
            Engine.ScheduleUberSync();
        }

        public void OnClickedDoneButtonOnPayWithPointsCardValidationScreen()
        {
            Frontend.ShowMainScreen();
            Engine.ScheduleUberSync();
        }

        /// <summary>
        /// Discount and QR code cards store no pending action here, so leaving their screens
        /// schedules no sync.
        /// </summary>
        public void OnClickedDoneButtonOnDiscountCardValidationScreen()
        {
            Frontend.ShowMainScreen();
        }

        public void OnClickedDoneButtonOnShowQRCodeCardValidationScreen()
        {
            Frontend.ShowMainScreen();
        }

        public void OnClickedToPayBySms(PayBySmsCard card)
        {
            ApplicationMessage.CreateSmsDonationMessage(card);
        }

        /// <summary>
        /// The sum must lie in the card's range; the SMS is the card's prefix and the sum.
        /// </summary>
        public void OnClickedSendDonationSms(string text, PayBySmsCard card)
        {
            int sum;
            // For example, with MinSum 10 and MaxSum 500, "5" or "abc" brings the wrong-price
            // message with the payment details, while "50" passes.
            if (!int.TryParse(text, out sum) || sum < card.MinSum || sum > card.MaxSum)
            {
                ApplicationMessage.CreateOkMessage(MessageLogicType.SmsDonationWrongPrice, card.SmsPaymentDetails);
                return;
            }
            // The sum is written from the parsed number, so "050" is sent as "50", for example
            // "GIVE 50" when SmsPrefix is "GIVE".
            Frontend.OpenSendSmsMessageScreen(card.SmsPrefix + " " + sum, card.PhoneNumber);
        }

        #endregion

        #region hints

        /// <summary>
        /// Each hint button maps to its hint type and goes through OnHintClosed.
        /// </summary>
        public void OnClickNextButtonOnBonusCardHintOnMainScreen()
        {
            OnHintClosed(HintType.MainScreenBonusCard);
        }

        public void OnClickNextButtonOnFirstPresentHintOnMainScreen()
        {
            OnHintClosed(HintType.MainScreenFirstPresent);
        }

        public void OnClickNextButtonOnValidateBonusCardHint()
        {
            OnHintClosed(HintType.SumScreenHowToUseBonusCard);
        }

        public void OnClickNextButtonOnExitPresentValidationHint()
        {
            OnHintClosed(HintType.MainScreenDoNotForgetBonusCard);
        }

        public void OnClickNextButtonOnPointsHintOnPresentScreen(int presentId)
        {
            OnHintClosed(HintType.PresentScreenPoints);
        }

        public void OnClickNextButtonOnGetPresentHintOnPresentScreen(int presentId)
        {
            OnHintClosed(HintType.PresentScreenHowToGetPresent);
        }

        /// <summary>
        /// A hint shows only over its own screen; anywhere else it would never be closed.
        /// </summary>
        private void ShowHint(HintType type, ApplicationScreenType screen, Action<Hint> show)
        {
            if (Frontend.GetCurrentScreenType() != screen)
            {
                return;
            }
            // The opening is counted and the frontend called only when HintsCenter runs the
            // callback.
            HintsCenter.ShowHintIfNeeded(type, hint =>
            {
                Engine.Analytics.HINT_OPENED(type);
                show(hint);
            });
        }

        /// <summary>
        /// After the bonus card hint the first present hint may follow; the waiting messages come
        /// when no hint is left.
        /// </summary>
        private void OnHintClosed(HintType type)
        {
            Engine.Analytics.HINT_CLOSED(type);
            // Cleared first so ShowMainScreenHints can start the next hint. The check below then
            // reads whether one did.
            HintsCenter.IsHintShowingNow = false;
            if (type == HintType.MainScreenBonusCard)
            {
                ShowMainScreenHints();
            }
            if (!HintsCenter.IsHintShowingNow)
            {
                // Reached only when no further hint took the screen.
                HintsCenter.OnHintClosed();
            }
        }

        #endregion

        #region messages

        public void OnClickedSubmitButtonOnFeedbackMessagebox(string text, int rating, FeedbackType type)
        {
            // The feedback is only logged and sent to analytics here.
            LpLogger.LOG_I("Feedback " + type + ", rating " + rating + ": " + text);
            Engine.Analytics.CUSTOM_EVENT("FEEDBACK_SUBMITTED", new AnalyticsOption("FEEDBACK_TYPE", type),
                new AnalyticsOption("RATING", rating), new AnalyticsOption(AnalyticsOption.Text, text));
        }

        public void OnAskToRateAppOnMarketMessageboxButtonPressed(RateAppOnMarketAnswerType answer)
        {
            Engine.Analytics.CUSTOM_EVENT("RATE_APP_ON_MARKET", new AnalyticsOption("ANSWER", answer));
            if (answer == RateAppOnMarketAnswerType.Agree)
            {
                // The market link is built from the application's package name.
                Frontend.OpenRateAppOnMarket("market://details?id=" + global::Frontend.SyvoTia.Context.PackageName);
            }
        }

        public void OnClickedEnterPromoCodeButtonOnAskPromoCodeMessage()
        {
            // Falls back to the built-in prompt when the sync has supplied no text.
            ApplicationMessage.CreateEnterPromoCodeMessage(TextToAskPromoCode ?? I18N.ENTER_PROMO_CODE, I18N.OK, I18N.CANCEL);
        }

        public void OnClickedTryAgainButtonOnWrongPromoCodeMessagebox()
        {
            OnClickedEnterPromoCodeButtonOnAskPromoCodeMessage();
        }

        public void OnClickedOkButtonOnPromoCodeEnteringMessagebox(string code)
        {
            // A blank code is rejected without a server call. Otherwise the code is trimmed and
            // checked by a task while the loading indicator shows.
            if (string.IsNullOrWhiteSpace(code))
            {
                ApplicationMessage.CreateWrongPromoCodeMessage();
                return;
            }
            Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
            Engine.ScheduleTask(new CheckPromoCodeTask(code.Trim()));
        }

        public void OnClickedCancelButtonOnAnyPromoCodeEnteringMessagebox()
        {
            // Set on the engine and in the model. The model copy is saved at once, so it persists.
            Engine.DoNotAskUserAboutPromoCodeAnymore = true;
            lock (Model.Lock)
            {
                Engine.Model.DoNotAskUserAboutPromoCodeAnymore = true;
            }
            Engine.ScheduleSaveModelImmediately();
        }

        #endregion

        #region info screen

        public void OnClickedChangePushSubscriptionStatusButtonOnInfoScreen(bool subscribe)
        {
            lock (Model.Lock)
            {
                Engine.Model.SubscriptionToPush = subscribe;
            }
            Engine.ScheduleSaveModelImmediately();
            // A change of subscription reaches the server only through a sync, which waits until
            // the device is registered.
            ScheduleSyncIfRegistered();
        }

        public void OnClickedChangeCityOnInfoScreen()
        {
            Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
            Engine.ScheduleTask(new GetCitiesTask());
        }

        public void OnClickedChangeLanguageOnInfoScreen()
        {
            Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
            Engine.ScheduleTask(new GetLanguagesTask());
        }

        public void OnSelectedOnSelectCityMessage(int cityId)
        {
            lock (Model.Lock)
            {
                // ChangeCityTask takes no arguments, so the chosen id goes into the model first.
                // Unlike the language handler, choosing the current city still schedules the task.
                Engine.Model.SelectedCityId = cityId;
            }
            Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
            Engine.ScheduleTask(new ChangeCityTask());
        }

        public void OnSelectedOnSelectLanguageMessage(int languageId)
        {
            // -1 and the language already selected change nothing and start no task.
            if (languageId == -1 || languageId == Engine.Model.SelectedLanguageId)
            {
                return;
            }
            lock (Model.Lock)
            {
                Engine.Model.SelectedLanguageId = languageId;
            }
            Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
            Engine.ScheduleTask(new ChangeLanguageTask());
        }

        public void OnClickedChangePersonalInfoOnInfoScreen()
        {
            Frontend.ShowPersonalInfoScreen(true);
            // The screen is opened with a back button and counted as not being account
            // restoration.
            Engine.Analytics.SCREEN_OPENED(ApplicationScreenType.PersonalInfoScreen, new AnalyticsOption("CAN_GO_BACK", true),
                new AnalyticsOption("RESTORE_ACCOUNT", false));
        }

        /// <summary>
        /// Points move by the phone first, then by the e-mail, then through tech support.
        /// </summary>
        public void OnClickedRecoverAccountOnInfoScreen()
        {
            // The phone question comes first when the partner has one. Without it, the flow goes
            // straight to the e-mail step or to tech support.
            var phoneQuestion = FindQuestion(QuestionType.EditPhone);
            if (phoneQuestion != null)
            {
                Frontend.ShowRestoreAccountScreen(phoneQuestion, I18N.MOVE_POINTS_FROM_OLD_PHONE, false);
                return;
            }
            OnClickedForgetButtonOnRestorePointsScreen(null, false);
        }

        public void OnClickedForgetButtonOnRestorePointsScreen(Question question, bool notRememberButtonShowsTechsupportScreen)
        {
            var emailQuestion = FindQuestion(QuestionType.EditEmail);
            // The flag forces tech support, as does a missing e-mail question. From
            // OnClickedRecoverAccountOnInfoScreen the flag is false, so only a missing e-mail
            // question leads there.
            if (notRememberButtonShowsTechsupportScreen || emailQuestion == null)
            {
                Frontend.ShowRestoreAccountTechsupportScreen(I18N.MOVE_POINTS_BY_TECHSUPPORT);
                return;
            }
            // Passing true makes this screen's next "forget" click open tech support.
            Frontend.ShowRestoreAccountScreen(emailQuestion, I18N.MOVE_POINTS_BY_EMAIL, true);
        }

        public void OnClickedContinueButtonOnRestorePointsScreen(IQuestionProxy questionProxy, Question question, string rawAnswer)
        {
            var answer = questionProxy.GetAnswer();
            // The proxy's answer is preferred, and the raw text is used when that answer is
            // missing or empty.
            string value = answer == null || string.IsNullOrEmpty(answer.Value) ? rawAnswer : answer.Value;
            // An e-mail without "@", such as "user.example", is refused. A phone is only checked
            // for being blank.
            if (string.IsNullOrWhiteSpace(value) || (question.Type == QuestionType.EditEmail && !value.Contains("@")))
            {
                questionProxy.HightlightWrongAnswer();
                questionProxy.SetFocusToAnswer();
                return;
            }
            Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
            bool isEmail = question.Type == QuestionType.EditEmail;
            // Exactly one of the two arguments is set: the e-mail for the e-mail question, the
            // phone otherwise.
            Engine.ScheduleTask(new RestorePointsTask(isEmail ? value : null, isEmail ? null : value));
        }

        private static Question FindQuestion(QuestionType type)
        {
            // Returns null when the partner has no questions or none of the given type.
            return Info.Questions == null ? null : Info.Questions.FirstOrDefault(question => question.Type == type);
        }

        #endregion

        #region forms

        public void OnCheckEulaTextAgree(bool isChecked)
        {
            lock (Model.Lock)
            {
                Engine.Model.IsEulaChecked = isChecked;
            }
            Engine.ScheduleSaveModelImmediately();
        }

        /// <summary>
        /// The answers go to the server with the next sync; the user goes on as from the loading
        /// screen.
        /// </summary>
        public void OnClickedNextButtonOnPersonalInfoScreen(List<IQuestionProxy> answers)
        {
            // An unchecked required EULA or a rejected e-mail stops here without a message.
            if ((NeedToShowEulaText() && !IsEulaChecked) || !ApplyAnswers(PersonalInfoQuestions, answers))
            {
                return;
            }
            lock (Model.Lock)
            {
                // The flag marks the answers as still to be sent with a later sync.
                Engine.Model.HasUnsentPersonalInfo = true;
            }
            Engine.ScheduleSaveModelImmediately();
            ScheduleSyncIfRegistered();
            EngineUtils.NavigateFromLoadingScreen();
        }

        public void OnClickedSubmitButtonOnFormCardScreen(FormCard card, List<IQuestionProxy> answers)
        {
            // Nothing is sent when an e-mail answer is malformed.
            if (!ApplyAnswers(card.FormQuestions, answers))
            {
                return;
            }
            Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
            Engine.ScheduleTask(new SendFormCardAnswersTask(card));
        }

        /// <summary>
        /// A malformed e-mail is pointed out and nothing is kept; otherwise every answer goes to its
        /// question, an empty one as none.
        /// </summary>
        private static bool ApplyAnswers(List<Question> questions, List<IQuestionProxy> answers)
        {
            // GetAnswer is called once per proxy, and its result is used both for validation and
            // for storing.
            var entered = answers.Select(proxy => new { Proxy = proxy, Answer = proxy.GetAnswer() }).ToList();
            // Only the first malformed e-mail is highlighted. Since validation runs before any
            // write, no question is changed when it fails.
            var wrong = entered.FirstOrDefault(e => e.Answer != null && e.Answer.Type == QuestionType.EditEmail
                && !string.IsNullOrEmpty(e.Answer.Value) && !e.Answer.Value.Contains("@"));
            if (wrong != null)
            {
                wrong.Proxy.HightlightWrongAnswer();
                wrong.Proxy.SetFocusToAnswer();
                return false;
            }
            lock (Model.Lock)
            {
                // TextOnly entries carry no answer and are skipped. An empty value clears a
                // question's previous answer.
                foreach (var answer in entered.Select(e => e.Answer).Where(a => a != null && a.Type != QuestionType.TextOnly))
                {
                    // Answers whose question id is not in the given list are ignored.
                    var question = Question.GetQuestion(answer.QuestionId, questions);
                    if (question != null)
                    {
                        question.EnteredAnswer = string.IsNullOrEmpty(answer.Value) ? null : answer;
                    }
                }
            }
            return true;
        }

        #endregion

        #region delivery

        public void OnDeliveryMainScreenOpened()
        {
            Engine.Analytics.SCREEN_OPENED(ApplicationScreenType.DeliveryMainMenuScreen);
            if (Menu == null || Menu.Categories == null)
            {
                return;
            }
            // Only category images not yet loaded are requested.
            foreach (var category in Menu.Categories.Where(category => !category.Image.IsLoaded()))
            {
                Engine.ScheduleLoadLpImage(category.Image);
            }
        }

        public void OnClickedCategoryOnDeliveryMenuScreen(int categoryId)
        {
            var category = GetMenuCategory(categoryId);
            if (category == null)
            {
                return;
            }
            Frontend.ShowDeliveryCategoryScreen(category);
            // The screen opens before the item images load, so they arrive later through the image
            // update callbacks.
            Engine.ScheduleTask(new LoadMenuCategoryItemsImagesTask(category));
        }

        /// <summary>
        /// The presents and offers of the menu open as cards.
        /// </summary>
        public void OnClickedMenuItemOnDeliveryCategoryScreen(int menuItemId)
        {
            var item = GetMenuItem(menuItemId);
            if (item == null)
            {
                return;
            }
            // Menu entries that are not plain items are handled as cards with the same id, through
            // the main screen card handler.
            if (item.MenuCardType != MenuCardType.MenuItem)
            {
                OnClickedCardOnMainScreen(menuItemId);
                return;
            }
            if (!item.BigImage.IsLoaded())
            {
                Engine.ScheduleLoadLpImage(item.BigImage);
            }
            Frontend.ShowDeliveryItemScreen(item);
        }

        public void OnClickedAddToCartButtonOnMenuItemScreen(MenuCard item)
        {
            ApplyItemCountToCart(item.Id, 1);
        }

        public void ApplyItemCountToCart(int menuItemId, int newCount)
        {
            var item = GetMenuItem(menuItemId);
            if (item == null)
            {
                return;
            }
            lock (Model.Lock)
            {
                // Negative counts are clamped, so -1 becomes 0 and the item leaves the cart.
                item.OrderCount = Math.Max(0, newCount);
            }
            Engine.ScheduleSaveModelImmediately();
            if (item.OrderCount == 0)
            {
                Frontend.ShowDeliveryAddToCartControl();
            }
            else
            {
                Frontend.ShowDeliveryAddRemoveControl();
            }
            // The cart panel and the cart list follow every count change.
            ShowDeliveryCartIfNeeded();
            Frontend.UpdateCartListOnDeliveryCartScreen();
        }

        public void ShowDeliveryCartIfNeeded()
        {
            if (Menu != null && Menu.GetCartItems().Count > 0)
            {
                Frontend.ShowDeliveryCartPanel();
            }
            else
            {
                Frontend.HideDeliveryCartPanel();
            }
        }

        /// <summary>
        /// The order is sent once the user confirms the list of what is in the cart.
        /// </summary>
        public void OnClickedCompleteCheckoutButtonOnDeliveryFormScreen(List<Question> questions, List<IQuestionProxy> answers,
            bool isEulaChecked)
        {
            if ((NeedToShowDeliveryEulaText() && !isEulaChecked) || !ApplyAnswers(questions, answers))
            {
                return;
            }
            // Saves the answers ApplyAnswers just stored, before the order is confirmed.
            Engine.ScheduleSaveModelImmediately();
            // One line per cart item, for example "Pizza x 2\nTea x 1".
            string order = string.Join("\n", Menu.GetCartItems().Select(item => item.PreviewText + " x " + item.OrderCount));
            ApplicationMessage.CreateConfirmDeliveryOrderMessage(order, () =>
            {
                Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
                Engine.ScheduleTask(new SendDeliveryOrderTask());
            });
        }

        /// <summary>
        /// An accepted order empties the cart; the user returns to the main screen.
        /// </summary>
        public void OnDeliveryOrderAccepted(string resultText)
        {
            lock (Model.Lock)
            {
                // Every cart item's count is reset to zero under the lock.
                Menu.GetCartItems().ForEach(item => item.OrderCount = 0);
            }
            Frontend.HideLoadingIndicator();
            // The main screen opens once the user dismisses the result message.
            ApplicationMessage.CreateOkMessage(MessageLogicType.DeliveryCheckoutResult, resultText, () => Frontend.ShowMainScreen());
        }

        #endregion

        #region phone confirmation and social networks

        public void OnClickedGetCodeButtonOnPhoneConfirmationScreen(string phone)
        {
            // Blank input is ignored. Otherwise the trimmed phone or code goes to its task while
            // the loading indicator shows.
            if (string.IsNullOrWhiteSpace(phone))
            {
                return;
            }
            Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
            Engine.ScheduleTask(new PhoneConfirmationGetSmsCodeTask(phone.Trim()));
        }

        public void OnClickedContinueButtonOnPhoneConfirmationCodeScreen(string code)
        {
            if (string.IsNullOrWhiteSpace(code))
            {
                return;
            }
            Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
            Engine.ScheduleTask(new PhoneConfirmationFinalTask(code.Trim()));
        }

        /// <summary>
        /// The network's own app posts when it is there; otherwise the user signs in first.
        /// </summary>
        public void OnClickedSocialNetworkButtonOnInviteFriendScreen(SocialAccount.SocialNetworkType type, int cardId)
        {
            var card = GetCard(cardId) as InviteFriendCard;
            if (card == null)
            {
                return;
            }
            // Without the native app, a logged-in user gets the in-app post message, and everyone
            // else is sent to log in first.
            if (Frontend.IsNativeAppExist(type))
            {
                Frontend.ShowNativePostMessage(type, card);
            }
            else if (IsLoggedIn(type))
            {
                Frontend.ShowInviteFriendPostMessage(type, card);
            }
            else
            {
                Frontend.SocialNetworkLogin(type, card);
            }
        }

        public void ApplyTwitterId(string accountName)
        {
            lock (Model.Lock)
            {
                // Expects a TwitterAccount to exist in the model already.
                Engine.Model.TwitterAccount.Id = accountName;
            }
            Engine.ScheduleSaveModelImmediately();
        }

        public void OnHtmlLoadedOnAddReviewTripadvisorScreen(string html, int cardId)
        {
            // Only records an analytics event for the page load.
            Engine.Analytics.CUSTOM_EVENT("TRIPADVISOR_PAGE_LOADED", new AnalyticsOption(AnalyticsOption.CardId, cardId));
        }

        #endregion

        #region debug screen

        public void OnClickedClearCacheOnDebugScreen()
        {
            FailEventsHandler.ClearCacheFromDebug();
        }

        public void OnClickedDoSyncOnDebugScreen()
        {
            Engine.ScheduleUberSync();
        }

        public void OnClickedSendLogsOnDebugScreen()
        {
            Engine.ScheduleTask(new SendLogsTask());
        }

        /// <summary>
        /// Another server or partner needs a new registration, so the client id goes with the
        /// cache.
        /// </summary>
        public void OnClickedChangePersistenceFieldsOnDebugScreen(string serverUrl, int partnerId)
        {
            // The new fields are saved first. Then the client id is deleted and the cache cleared,
            // so the next start registers against the new server and partner.
            Engine.PersistenceFields.ServerUrl = serverUrl;
            Engine.PersistenceFields.PartnerId = partnerId;
            Cache.SavePersistenceFields();
            ModelCache.DeleteClientId();
            FailEventsHandler.ClearCacheFromDebug();
        }

        #endregion

        private static ValidationInformation ValidationInformationOf(ValidationInformation validationInformation)
        {
            // A missing ValidationInformation becomes one with all three values zero, so the QR
            // generators always receive an object.
            return validationInformation ?? new ValidationInformation(0, 0, 0);
        }

        private static void AddPendingAction(PendingType type, int cardId, int amount, long timestamp)
        {
            lock (Model.Lock)
            {
                // The list is created on first use.
                if (Engine.Model.PendingActions == null)
                {
                    Engine.Model.PendingActions = new List<PendingAction>();
                }
                Engine.Model.PendingActions.Add(new PendingAction
                {
                    Type = type,
                    CardId = cardId,
                    Amount = amount,
                    ClientTimeStamp = timestamp
                });
            }
            // Saved immediately, so the pending action survives until a sync sends it.
            Engine.ScheduleSaveModelImmediately();
        }

        /// <summary>
        /// A sync before registration would fail for want of a client id, so it waits for the
        /// loading's own sync.
        /// </summary>
        private static void ScheduleSyncIfRegistered()
        {
            // No sync is scheduled while the engine is stopped, still in its initial loading, or
            // without a client id. Callers then rely on a later sync.
            if (Engine.IsRunning() && !Engine.IsInitialLoading() && !string.IsNullOrEmpty(Engine.Model.ClientId))
            {
                Engine.ScheduleTask(new SyncTask());
            }
        }
    }
}
