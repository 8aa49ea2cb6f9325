/*
 * Declares the UI operations the backend drives. LpBackend keeps the implementation passed to
 * LpBackend.Initialize and calls it from its user-action handlers. Show and Open methods switch
 * screens or hand off to the system. Update methods refresh images and lists after loads or cart
 * changes. Create methods build message dialogs from a Message. A few queries report back to the
 * backend: the current screen type and whether a social network's own app is present. LpBackend
 * acts on their answers.
 */
using System.Collections.Generic;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary.SocialNetworks;

namespace BackendLibrary.Frontend
{
    /// <summary>
    /// The UI as the backend drives it: screens, dialogs, loading indicators and image refreshes.
    /// Calls may come from the worker thread.
    /// </summary>
    public interface IFrontend
    {
        /// <summary>
        /// Redraws the main screen from the backend's current model data.
        /// </summary>
        void UpdateMainScreen();
        /// <summary>
        /// These image refreshes let a screen redraw one card, category or menu item once its image
        /// has loaded, rather than redrawing everything.
        /// </summary>
        void UpdatePreviewImage(Card card);
        void UpdateCategoryPreviewImage(MenuCategory menuCategory);
        void UpdateMenuItemPreviewImage(MenuCard menuItem);
        void UpdateMenuItemBigImage(MenuCard menuItem);
        void UpdateCartListOnDeliveryCartScreen();
        /// <summary>
        /// Takes a percentage for the loading screen's progress bar.
        /// </summary>
        void SetLoadingScreenProgressBarValue(int percent);
        void OnCouponImageLoaded(Card card);
        void OpenRateAppOnMarket(string urlToMarket);
        void ShowFirstPresentHintOnMainScreen(Hint hint);
        void ShowBonusCardHintOnMainScreen(Hint hint);
        void ShowPointsHintOnPresentScreen(int cardId, Hint hint);
        void ShowGetPresentHintOnPresentScreen(int cardId, Hint hint);
        void ShowValidateBonusCardHintOnSumInputScreen(Hint hint);
        void ShowExitPresentValidationHintOnMainScreen(Hint hint);
        void ShowInfoScreen();
        void ShowPersonalInfoScreen(bool canGoBack);
        void ShowMainScreen();
        void ShowDebugScreen();
        /// <summary>
        /// LpBackend uses this one screen for the bonus card and for the pay-with-points card. It
        /// passes showDot as false because its handler parses the entered sum as a whole number.
        /// </summary>
        void ShowSumInputScreen(bool showDot, string text, LoyaltyCard card);
        /// <summary>
        /// qrString is built by the backend before this call, and the pending validation has
        /// already been stored.
        /// </summary>
        void ShowBonusCardValidationScreen(string textToShowOnValidationScreen, string sumString, string qrString);
        void ShowDiscountCardValidationScreen(string textToShowOnValidationScreen, string discountCardNumberString,
            string qrString);
        void ShowPayWithPointsCardScreen(PayWithPointsCard payWithPointsCard);
        void ShowPayWithPointsCardValidationScreen(PayWithPointsCard payWithPointsCard, string textToShow,
            string qrCodeString);
        void ShowPresentScreen(Present present);
        /// <summary>
        /// LpBackend passes the present's own QR string when it has one and otherwise a generated
        /// one. It always passes needToShowQRCode as true.
        /// </summary>
        void ShowPresentValidationScreen(Present present, string textToShowOnValidationScreen, string qrCodeString,
            bool needToShowQRCode, string digitalValidationCode);
        void ShowOfferScreen(Offer offer);
        void MakeCall(string phone);
        /// <summary>
        /// openInFullBrowser defaults to false when the caller leaves it out.
        /// </summary>
        void OpenUrl(string url, bool openInFullBrowser = false);
        void ShowInviteFriendScreen(InviteFriendCard inviteFriendCoupon);
        void ShowFollowGroupVkontakteScreen(FollowGroupVkontakteCard followGroupVkontakte);
        void ShowFollowGroupFacebookScreen(FollowGroupFacebookCard followGroupFacebook);
        void ShowFollowTripadvisorScreen(AddReviewTripadvisorCard leaveReviewTripadvisor);
        void ShowMakeCallCardScreen(MakeCallCard makeCall);
        void ShowOpenUrlCardScreen(OpenUrlCard openUrl);
        void ShowPosOnMapCardScreen(PosOnMapCard posOnMap);
        void ShowPosOnMapOutletScreen(Outlet outlet, PosOnMapCard posOnMap);
        void ShowDeliveryOrMenuScreen();
        void ShowDeliveryCategoryScreen(MenuCategory category);
        void ShowDeliveryItemScreen(MenuCard menuItem);
        void ShowDeliveryCartScreen();
        void ShowSlideshowScreen();
        void ShowFormCardScreen(FormCard card);
        /// <summary>
        /// When notRememeberButtonShowsTechsupportScreen is true, the backend answers this screen's
        /// "forget" button with the tech support screen rather than the next question.
        /// </summary>
        void ShowRestoreAccountScreen(Question question, string text, bool notRememeberButtonShowsTechsupportScreen);
        void ShowRestoreAccountTechsupportScreen(string text);
        void ShowFirstLaunchFuckUp(string message);
        void ShowFirstLaunchNoInternet();
        void ShowFirstLaunchServiceUnavailable();
        void ShowPopup(string text);
        /// <summary>
        /// Each factory turns a queued Message into the dialog view for its kind: points only, text
        /// field, selection, check box, stars with text field, or plain text.
        /// </summary>
        IMessageWithPoints CreatePointsOnlyMessage(Message serverMessage);
        IMessageWithTextField CreateMessageWithTextField(Message message);
        IMessageSelectAnswer CreateMessageWithSelection(Message message);
        IMessageWithCheckBox CreateMessageWithCheckBox(Message message);
        IMessageWithStarsAndTextField CreateMessageWithStarsAndTextField(Message message);
        IPlainMessage CreatePlainTextMessage(Message message);
        void RestartApplication();
        void ExitApplication();
        void OpenCheckConnectionSettings();
        /// <summary>
        /// LpBackend's ShowHint reads this and shows a hint only when the answer equals the hint's
        /// own screen.
        /// </summary>
        ApplicationScreenType GetCurrentScreenType();
        void ShowPayBySmsCardScreen(PayBySmsCard payBySmsCard);
        void OpenSendSmsMessageScreen(string smsText, string phoneNumber);
        void ShowInviteFriendQRCodeScreen(InviteFriendCard card);
        /// <summary>
        /// When this returns true, the backend posts through the network's own app and skips the
        /// login check.
        /// </summary>
        bool IsNativeAppExist(SocialAccount.SocialNetworkType type);
        void SocialNetworkLogin(SocialAccount.SocialNetworkType type, InviteFriendCard card);
        void ShowInviteFriendPostMessage(SocialAccount.SocialNetworkType type, InviteFriendCard card);
        void ShowNativePostMessage(SocialAccount.SocialNetworkType type, InviteFriendCard card);
        void ShowIxteNixInviteFriendDescriptionScreen(InviteFriendCard inviteFriendCard);
        void ShowIxteNixInviteFriendSocialScreen(InviteFriendCard card, string qrCodeString);
        /// <summary>
        /// The backend shows the cart panel when the menu cart has at least one item and hides it
        /// otherwise.
        /// </summary>
        void ShowDeliveryCartPanel();
        void HideDeliveryCartPanel();
        void ShowDeliveryOrderFormScreen(List<Question> questions, string text);
        /// <summary>
        /// After each count change, the backend calls the add-to-cart control for a count of zero
        /// and the add/remove control for any other count.
        /// </summary>
        void ShowDeliveryAddToCartControl();
        void ShowDeliveryAddRemoveControl();
        void ShowQRCodeCardValidationScreen(string textToShowOnValidationScreen, string qrString,
            ShowQRCodeCard showQrCodeCard);
        /// <summary>
        /// The backend shows this before scheduling server tasks such as promo code checks, city or
        /// language changes and delivery orders. HideLoadingIndicator is called when a delivery
        /// order is accepted.
        /// </summary>
        void ShowLoadingIndicator(string text);
        void HideLoadingIndicator();
        void ShowPhoneConfirmationEnterPhoneScreen(string textWhyConfirm);
        void ShowPhoneConfirmationEnterCodeScreen();
    }
}
