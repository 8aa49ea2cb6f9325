/*
 * Implements the backend's IFrontend contract on Android by turning backend requests into screen
 * changes on whichever activity is stored in the static Context property. Most methods follow one
 * of three patterns. Some start an activity with an Intent whose string-keyed extras carry card
 * ids, texts and flags. Some show a DialogFragment through the current FragmentActivity's support
 * fragment manager. The rest post a Message to the current BaseActivity's Handler, where Arg1
 * names the action and Arg2 or a Bundle carries the data. Context must be set to the foreground
 * activity before any call, since every path reads it, several cast it, and some navigation
 * methods finish it after starting the next screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Android.Gms.Common;
using Android.Gms.Maps;
using Android.Support.V4.App;

using ZXing.Common;

using Frontend.Activities;
using Frontend.Activities.IxteNix;
using Frontend.Activities.Delivery;
using Frontend.Activities.PhoneConfirmation;
using Frontend.Fragments;
using Frontend.Helpers;

using BackendLibrary;
using BackendLibrary.Frontend;
using BackendLibrary.Backend;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.Utils;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;

using DialogFragment = Android.Support.V4.App.DialogFragment;
using Environment = System.Environment;
using Message = Android.OS.Message;
using QRCodeGenerator = BackendLibrary.Backend.Utils.OldQRCodeGenerator;
using Runtime = Java.Lang.Runtime;
using Uri = Android.Net.Uri;
using i18N = BackendLibrary.Utils.i18n;
using SocialNetworks = BackendLibrary.SocialNetworks;

namespace Frontend
{
    public class SyvoTia : IFrontend
    {
		#region properties

        public const long TimeToDetectLeavingApp = 2000;	// 2 seconds (2000 milliseconds)

        /// <summary>
        /// Every web view dialog in this class is shown under this one fragment tag.
        /// </summary>
        private const string WebViewDialogFragmentTag = "50";
        /// <summary>
        /// Each Create... method that builds a MessageDialogFragment for a server message passes
        /// this dialog id. Hint and confirmation dialogs pass their own hint type numbers instead.
        /// </summary>
        private const int ServerMessageDialogId = -3;

        // Static properties
        public static Context Context           { get; set; }
        public static Handler Handler           { get; set; }
        public static long ActivityLeftTimestamp{ get; set; }
        public static string ActiveActivity     { get; set; }

		#endregion properties

        #region implementation of IFrontend

        /// <summary>
        /// Like the other Update... methods and the progress methods below, this does no UI work
        /// itself. It posts a message whose Arg1 names the action to the current BaseActivity's
        /// Handler, so the activity does the update on the thread that Handler belongs to. Context
        /// must be a BaseActivity here; otherwise the as cast yields null and the call throws.
        /// </summary>
        public void UpdateMainScreen()
        {
            Message msg = new Message();
            msg.Arg1 = BaseActivity.MessageType.HandleEventsOnScreen;

            (Context as BaseActivity).Handler.SendMessage(msg);
        }

        /// <summary>
        /// Only the card id travels in Arg2, not the card object. The message type in Arg1 tells
        /// the activity that a card preview is what changed.
        /// </summary>
        public void UpdatePreviewImage(Card card)
        {
            Message msg = new Message();
            msg.Arg1 = BaseActivity.MessageType.UpdateCardPreviewImage;
            msg.Arg2 = card.Id;

            (Context as BaseActivity).Handler.SendMessage(msg);
        }

        /// <summary>
        /// Follows the same message pattern as UpdatePreviewImage, but puts the menu category id in
        /// Arg2.
        /// </summary>
        public void UpdateCategoryPreviewImage(MenuCategory menuCategory)
        {
            Message msg = new Message();
            msg.Arg1 = BaseActivity.MessageType.UpdateCategoryPreviewImage;
            msg.Arg2 = menuCategory.Id;
            
            (Context as BaseActivity).Handler.SendMessage(msg);
        }

        /// <summary>
        /// Carries the menu item id in Arg2 under the preview-image message type.
        /// </summary>
        public void UpdateMenuItemPreviewImage(MenuCard menuItem)
        {
            Message msg = new Message();
            msg.Arg1 = BaseActivity.MessageType.UpdateMenuItemPreviewImage;
            msg.Arg2 = menuItem.Id;
            
            (Context as BaseActivity).Handler.SendMessage(msg);
        }

        /// <summary>
        /// Both this and UpdateMenuItemPreviewImage carry the same menu item id in Arg2. Only the
        /// message type in Arg1 decides whether the big image or the preview is refreshed.
        /// </summary>
        public void UpdateMenuItemBigImage(MenuCard menuItem)
        {
            Message msg = new Message();
            msg.Arg1 = BaseActivity.MessageType.UpdateMenuItemBigImage;
            msg.Arg2 = menuItem.Id;
            
            (Context as BaseActivity).Handler.SendMessage(msg);
        }

        /// <summary>
        /// Carries no id, so the whole cart list is the subject of the update.
        /// </summary>
        public void UpdateCartListOnDeliveryCartScreen()
        {
            Message msg = new Message();
            msg.Arg1 = BaseActivity.MessageType.UpdateCartListOnDeliveryCartScreen;
            
            (Context as BaseActivity).Handler.SendMessage(msg);
        }

        /// <summary>
        /// The percent value goes into Arg2 unchanged. Nothing here clamps it, so the receiver sees
        /// whatever number the backend sends.
        /// </summary>
        public void SetLoadingScreenProgressBarValue(int percent)
        {
            Message msg = new Message();
            msg.Arg1 = BaseActivity.MessageType.UpdateLoadingScreenProgressBar;
            msg.Arg2 = percent;

            (Context as BaseActivity).Handler.SendMessage(msg);
        }

        /// <summary>
        /// Posts OnCardImageLoaded with the card id. Any Card is accepted here, not only coupons.
        /// </summary>
        public void OnCouponImageLoaded(Card card)
        {
            Message msg = new Message();
            msg.Arg1 = BaseActivity.MessageType.OnCardImageLoaded;
            msg.Arg2 = card.Id;

            (Context as BaseActivity).Handler.SendMessage(msg);
        }

        public void OpenRateAppOnMarket(string urlToMarket)
        {
            OpenUrl(urlToMarket);
        }

        #region internal ShowFragment methods

        /// <summary>
        /// Every Show...Hint method ends up here. It builds the hint dialog for the given type and
        /// tags it with the type number as a string, so type 3, for example, is shown under tag
        /// "3". When Context is not a FragmentActivity, the dialog is created but never shown, and
        /// no error is reported.
        /// </summary>
        public static void ShowHintFragment(int type, Bundle bundle = null)
        {
            DialogFragment dialog = HintDialogFragment.NewInstance(type, bundle);
            FragmentActivity fragmentActivity = Context as FragmentActivity;

            if (fragmentActivity != null)
            {
                dialog.Show(fragmentActivity.SupportFragmentManager, type.ToString());
            }
        }

        #endregion

        /// <summary>
        /// When the main screen is current, it is scrolled to the top before the presents hint
        /// appears. The hint itself is shown whatever screen is current.
        /// </summary>
        public void ShowFirstPresentHintOnMainScreen(Hint hint)
        {
            if (Context is MainScreenActivity)
            {
                (Context as MainScreenActivity).ScrollToTop();
            }
            ShowHintFragment((int)HintDialogFragment.HintTypes.HINT_MAIN_SCREEN_PRESENTS);
        }

        /// <summary>
        /// Works like the presents hint above: it scrolls only when the main screen is current and
        /// shows the card hint on any screen.
        /// </summary>
        public void ShowBonusCardHintOnMainScreen(Hint hint)
        {
            if (Context is MainScreenActivity)
            {
                (Context as MainScreenActivity).ScrollToTop();
            }
            ShowHintFragment((int)HintDialogFragment.HintTypes.HINT_MAIN_SCREEN_YOUR_CARD);
        }

        /// <summary>
        /// The bundle keys must match what HintDialogFragment reads. The points come from the
        /// backend's current balance and the price from the card, so the dialog has both numbers.
        /// If the id does not resolve to a Present, the method returns and no hint is shown, even
        /// though the points entry was already put into the bundle.
        /// </summary>
        public void ShowPointsHintOnPresentScreen(int cardId, Hint hint)
        {
            Bundle bundle = new Bundle();
            bundle.PutInt("HINT_BONUS_AMOUNT", LpBackend.Instance.Points);

            Present present = LpBackend.Instance.GetCard(cardId) as Present;
            if (present == null)
            {
                return;
            }

            bundle.PutInt("HINT_PRESENT_PRICE", present.GetPrice());
            bundle.PutString("HINT_PRESENT_TEXT", present.PreviewText);
            bundle.PutString("HINT_PRESENT_TEXT2", present.ShortDescription);
            bundle.PutInt("HINT_PRESENT_ID", cardId);

            ShowHintFragment((int)HintDialogFragment.HintTypes.HINT_PRESENT_NOT_ENOUGH_POINTS, bundle);
        }

        /// <summary>
        /// Only the present id goes into the bundle. Unlike the not-enough-points hint, no balance,
        /// price or text is sent.
        /// </summary>
        public void ShowGetPresentHintOnPresentScreen(int cardId, Hint hint)
        {
            Bundle bundle = new Bundle();
            bundle.PutInt("HINT_PRESENT_ID", cardId);

            ShowHintFragment((int)HintDialogFragment.HintTypes.HINT_PRESENT_ENOUGH_POINTS, bundle);
        }

        public void ShowValidateBonusCardHintOnSumInputScreen(Hint hint)
        {
            ShowHintFragment((int)HintDialogFragment.HintTypes.HINT_SUM_INPUT_CARD_VALIDATION);
        }

        /// <summary>
        /// Unlike the two other main screen hints, this one is shown only when the main screen is
        /// the current activity. On any other screen the call does nothing at all.
        /// </summary>
        public void ShowExitPresentValidationHintOnMainScreen(Hint hint)
        {
            if (Context is MainScreenActivity)
            {
                (Context as MainScreenActivity).ScrollToTop();
                ShowHintFragment((int)HintDialogFragment.HintTypes.HINT_MAIN_SCREEN_YOUR_MARKERS);
            }
        }

        public void RemoveAllHintsFromSumInputScreen()
        {
            // ignore
        }

        public void RemoveAllHintsFromMainScreen()
        {
            // ignore
        }

        public void RemoveAllHintsFromPresentScreen()
        {
            // ignore
        }

        /// <summary>
        /// Answers true for every input, including null or empty arrays. Decoding problems
        /// therefore show up later, for example as the null bitmap that LoadImageWithMemCheck
        /// checks for.
        /// </summary>
        public bool CanCreateImageFromBytes(byte[] bytes)
        {
            return true;
        }

        public void ShowLoadingScreen()
        {
        }

        /// <summary>
        /// ShowStartApplicationScreen, Exit, ExitApplication and RestartApplication all target
        /// StartActivity with ClearTop. ClearTop finishes every activity above an existing
        /// StartActivity in the task and hands it the intent. The four calls differ only in the
        /// boolean extra that tells StartActivity which action was asked for.
        /// </summary>
        public static void ShowStartApplicationScreen()
        {
            Intent intent = new Intent(Context, typeof(StartActivity));
            intent.PutExtra("FLAG_START_APPLICATION", true);
            intent.AddFlags(ActivityFlags.ClearTop);
            Context.StartActivity(intent);
        }

        /// <summary>
        /// The call is skipped while the info screen is already current, so repeated calls do not
        /// stack copies. It is also skipped while the debug screen is current.
        /// </summary>
        public void ShowInfoScreen()
        {
            if ((Context is InfoScreenActivity) == false && (Context is DebugActivity) == false)
            {      
                Intent intent = new Intent(Context, typeof(InfoScreenActivity));
                Context.StartActivity(intent);
            }
        }

        /// <summary>
        /// The form is told to exit the app on closing exactly when the caller cannot go back, so
        /// EXIT_APP_ON_CLOSING_ACTIVITY is the negation of canGoBack. MultipleTask is added here
        /// every time, while ShowMainScreen and ShowSlideshowScreen add it only when launched from
        /// StartActivity.
        /// </summary>
        public void ShowPersonalInfoScreen(bool canGoBack)
        {
            Intent intent = new Intent(Context, typeof(FormActivity));
            intent.AddFlags(ActivityFlags.MultipleTask);
            intent.PutExtra("EXIT_APP_ON_CLOSING_ACTIVITY", !canGoBack);
            intent.PutExtra("APPLICATION_SCREEN_TYPE", (int)ApplicationScreenType.PersonalInformationScreen);
            Context.StartActivity(intent);

            // The slideshow or the enter-code screen is finished once the form starts, so Back from
            // the main screen that follows does not return to it.
            if (Context is SlideshowActivity || Context is PhoneConfirmationEnterCodeActivity)
            {
                (Context as Activity).Finish();
            }
        }

        /// <summary>
        /// ClearTop reuses an existing main screen and drops any activities stacked above it.
        /// MultipleTask is added only when launching from StartActivity. After the start, a caller
        /// that is one of the form, validation, slideshow or phone confirmation screens is
        /// finished, so Back from the main screen does not return to that step.
        /// </summary>
        public void ShowMainScreen()
        {
            Intent intent = new Intent(Context, typeof(MainScreenActivity));
            intent.AddFlags(ActivityFlags.ClearTop);

            if (Context is StartActivity)
            {
                intent.AddFlags(ActivityFlags.MultipleTask);
            }

            Context.StartActivity(intent);

            if (Context is FormActivity || Context is ValidationScreenActivity || Context is SlideshowActivity
                || Context is PhoneConfirmationEnterCodeActivity || Context is PhoneConfirmationEnterPhoneActivity)
            {
                (Context as Activity).Finish();
            }
        }

        /// <summary>
        /// Starts the debug screen with no extras and no flags.
        /// </summary>
        public void ShowDebugScreen()
        {
            Intent intent = new Intent(Context, typeof(DebugActivity));
            Context.StartActivity(intent);
        }

        /// <summary>
        /// The card must be non-null, because its Id is read for the CARD_ID extra. The dot flag
        /// and the text are passed along unchanged.
        /// </summary>
        public void ShowSumInputScreen(bool showDot, string text, LoyaltyCard card)
        {
            Intent intent = new Intent(Context, typeof(SumInputActivity));
            intent.PutExtra("SUM_INPUT_ACTIVITY_DOT", showDot);
            intent.PutExtra("SUM_INPUT_ACTIVITY_TEXT", text);
            intent.PutExtra("CARD_ID", card.Id);
            Context.StartActivity(intent);            
        }

        /// <summary>
        /// Builds the QR bit matrix from qrString and renders it to PNG bytes with
        /// ConvertBitMatrixToByteArray. Those bytes become the QR_CODE extra, so the validation
        /// screen gets a finished image instead of the string. VALIDATION_TYPE tells the shared
        /// ValidationScreenActivity which kind of card it is showing.
        /// </summary>
        public void ShowBonusCardValidationScreen(string textToShowOnValidationScreen, string sumString,
            string qrString)
        {
            Intent intent = new Intent(Context, typeof(ValidationScreenActivity));
            intent.PutExtra("VALIDATION_SCREEN_TITLE_TEXT", textToShowOnValidationScreen);
            intent.PutExtra("VALIDATION_SCREEN_MAIN_TEXT", sumString);
            var bitMatrix = QRCodeGenerator.GenerateQrCodeBits(qrString);
            byte[] bytesToPass = ConvertBitMatrixToByteArray(bitMatrix);
            intent.PutExtra("QR_CODE", bytesToPass);
            intent.PutExtra("VALIDATION_TYPE", (int)ValidationScreenActivity.ValidationType.BonusCard);
            Context.StartActivity(intent);

            // Finishing the coupon or sum input screen that opened validation means Back from the
            // validation screen skips it.
            if (Context is ShowCouponActivity || Context is SumInputActivity)
            {
                (Context as Activity).Finish();
            }
        }

        /// <summary>
        /// Follows the same flow as the bonus card variant, with the discount card number as the
        /// main text and DiscountCard as the validation type.
        /// </summary>
        public void ShowDiscountCardValidationScreen(string textToShowOnValidationScreen, string discountCardNumberString, string qrString)
        {
            Intent intent = new Intent(Context, typeof(ValidationScreenActivity));
            intent.PutExtra("VALIDATION_SCREEN_TITLE_TEXT", textToShowOnValidationScreen);
            intent.PutExtra("VALIDATION_SCREEN_MAIN_TEXT", discountCardNumberString);
            var bitMatrix = QRCodeGenerator.GenerateQrCodeBits(qrString);
            byte[] bytesToPass = ConvertBitMatrixToByteArray(bitMatrix);
            intent.PutExtra("QR_CODE", bytesToPass);
            intent.PutExtra("VALIDATION_TYPE", (int)ValidationScreenActivity.ValidationType.DiscountCard);
            Context.StartActivity(intent);

            if (Context is ShowCouponActivity || Context is SumInputActivity)
            {
                (Context as Activity).Finish();
            }
        }

        /// <summary>
        /// Pay-with-points cards open in the shared coupon screen, marked with PayWithPointsType.
        /// </summary>
        public void ShowPayWithPointsCardScreen(PayWithPointsCard payWithPointsCard)
        {
            ShowCouponScreen(payWithPointsCard.Id, ShowCouponActivity.PayWithPointsType);
        }

        /// <summary>
        /// No main text extra is set here. CARD_ID is what lets the validation screen identify the
        /// pay-with-points card.
        /// </summary>
        public void ShowPayWithPointsCardValidationScreen(PayWithPointsCard payWithPointsCard, 
            string textToShow, string qrCodeString)
        {
            Intent intent = new Intent(Context, typeof(ValidationScreenActivity));
            intent.PutExtra("VALIDATION_SCREEN_TITLE_TEXT", textToShow);
            var bitMatrix = QRCodeGenerator.GenerateQrCodeBits(qrCodeString);
            byte[] bytesToPass = ConvertBitMatrixToByteArray(bitMatrix);
            intent.PutExtra("QR_CODE", bytesToPass);
            intent.PutExtra("CARD_ID", payWithPointsCard.Id);
            intent.PutExtra("VALIDATION_TYPE", (int)ValidationScreenActivity.ValidationType.PayWithPointsCard);
            Context.StartActivity(intent);

            if (Context is ShowCouponActivity || Context is SumInputActivity)
            {
                (Context as Activity).Finish();
            }
        }

        /// <summary>
        /// Presents open in the shared coupon screen, marked with PresentType.
        /// </summary>
        public void ShowPresentScreen(Present present)
        {
            ShowCouponScreen(present.Id, ShowCouponActivity.PresentType);
        }

        /// <summary>
        /// This is the only validation method whose QR code is optional. It also sends a flag
        /// saying whether to show the code, and a separate digital code.
        /// </summary>
        public void ShowPresentValidationScreen(Present present, string textToShowOnValidationScreen,
            string qrCodeString, bool needToShowQRCode, string digitalValidationCode)
        {
            Intent intent = new Intent(Context, typeof(ValidationScreenActivity));
            intent.PutExtra("VALIDATION_SCREEN_TITLE_TEXT", textToShowOnValidationScreen);
            intent.PutExtra("VALIDATION_SCREEN_MAIN_TEXT", present.ShortDescription);
            byte[] bytesToPass;
            // With a null or empty QR string, no code is generated and a one-byte zero array is
            // put under QR_CODE, so the extra is always present.
            if (String.IsNullOrEmpty(qrCodeString))
            {
                bytesToPass = new byte[1];
            }
            else
            {
                var bitMatrix = QRCodeGenerator.GenerateQrCodeBits(qrCodeString);
                bytesToPass = ConvertBitMatrixToByteArray(bitMatrix);
            }
            intent.PutExtra("QR_CODE", bytesToPass);
            intent.PutExtra("CARD_ID", present.Id);
            intent.PutExtra("VALIDATION_TYPE", (int)ValidationScreenActivity.ValidationType.Present);
            intent.PutExtra("NEED_TO_SHOW_QRCODE", needToShowQRCode);
            intent.PutExtra("DIGITAL_VALIDATION_CODE", digitalValidationCode);
            Context.StartActivity(intent);

            // Only the sum input screen is finished here. A ShowCouponActivity stays on the back
            // stack, unlike in the other validation methods.
            if (Context is SumInputActivity)
            {
                (Context as Activity).Finish();
            }
        }

        /// <summary>
        /// Offers open in the shared coupon screen, marked with OfferType.
        /// </summary>
        public void ShowOfferScreen(Offer offer)
        {
            ShowCouponScreen(offer.Id, ShowCouponActivity.OfferType);
        }

        public void OpenUrlInFullBrowser(string url)
        {
            OpenUrl(url);
        }

        /// <summary>
        /// Renders the QR bit matrix into a bitmap where set modules are black (0x000000) and clear
        /// ones are white (0xFFFFFF), then encodes it as PNG. Pixels are stored row by row with a
        /// stride equal to the width, so module x=3, y=2 of a 21-wide matrix lands at index 2*21+3
        /// = 45. RGB565 stores no alpha, so the zero alpha byte in these int colors has no effect.
        /// </summary>
        public static byte[] ConvertBitMatrixToByteArray(BitMatrix bitMatrix)
        {
            Bitmap bitmap = Bitmap.CreateBitmap(bitMatrix.Width, bitMatrix.Height, Bitmap.Config.Rgb565);

            int[] singleDimensionArray = new int[bitMatrix.Height * bitMatrix.Width];
            for (int x = 0; x < bitMatrix.Width; ++x)
            {
                for (int y = 0; y < bitMatrix.Height; ++y)
                {
                    if (bitMatrix[x, y])
                    {
                        singleDimensionArray[y * bitMatrix.Width + x] = 0x000000;
                    }
                    else
                    {
                        singleDimensionArray[y * bitMatrix.Width + x] = 0xFFFFFF;
                    }
                }
            }
            bitmap.SetPixels(singleDimensionArray, 0, bitMatrix.Width, 0, 0, bitMatrix.Width, bitMatrix.Height);

            MemoryStream mStream = new MemoryStream();
            // PNG is lossless, so Android ignores the quality argument of 0 for this format. The
            // bitmap is recycled right after compressing, because only the encoded bytes are
            // returned.
            bitmap.Compress(Bitmap.CompressFormat.Png, 0, mStream); 
            bitmap.Recycle();

            return mStream.ToArray();
        }

        /// <summary>
        /// Offers, presents, pay-with-points cards and pay-by-SMS cards all open the same
        /// ShowCouponActivity. COUPON_TYPE tells it which kind of card the CARD_ID refers to.
        /// </summary>
        private void ShowCouponScreen(int couponID, int couponType)
        {
            Intent intent = new Intent(Context, typeof(ShowCouponActivity));
            intent.PutExtra("CARD_ID", couponID);
            intent.PutExtra("COUPON_TYPE", couponType);
            Context.StartActivity(intent);
        }

        /// <summary>
        /// ActionDial only opens the dialer with the number filled in; the user still places the
        /// call. An empty or null number is logged and ignored. If no app handles the dial intent,
        /// the user gets the function-unavailable OK message instead.
        /// </summary>
        public void MakeCall(string phone)
        {
            try
            {
                if (String.IsNullOrEmpty(phone))
                {
                    LpLogger.LOG_W("Empty phone number");
                    return;
                }
                Intent callIntent = new Intent(Intent.ActionDial);
                callIntent.SetData(Uri.Parse("tel:" + phone));
                Context.StartActivity(callIntent); 
            }
            catch (ActivityNotFoundException)
            {
                LpLogger.LOG_W("This device : " + Build.Model + Build.VERSION.Codename + " - doesn't support making calls!");
                ApplicationMessage.CreateOkMessage(MessageLogicType.SorryFunctionUnvailable, i18N.I18N.SORRY_FUNCTION_UNVAILABLE);
            }
        }

        /// <summary>
        /// Dials through the frontend instance registered with the backend rather than through an
        /// instance of this class, so a static caller can use it.
        /// </summary>
        public static void MakeCallToTechSupport()
        {
            LpBackend.Instance.Frontend.MakeCall(LpBackend.Instance.TechSupportPhoneToCall);
        }

        public void OpenUrl(string url, bool openInFullBrowser)
        {
            if (String.IsNullOrEmpty(url.Replace("http://", "")) || String.IsNullOrEmpty(url.Replace("https://", "")))
            {
                LpLogger.LOG_W("Empty coupon url");
                return;
            }
            
            if (openInFullBrowser)
            {
                OpenUrlInFullBrowser(url);
            }
            else
            {
                OpenUrlInWebView(url);
            }
        }

        /// <summary>
        /// The card must be non-null, because its Id is read for the CARD_ID extra.
        /// </summary>
        public void ShowInviteFriendScreen(InviteFriendCard inviteFriendCoupon)
        {
            LpLogger.LOG_I("ShowInviteFriendScreen, inviteFriendCoupon is null: " + (inviteFriendCoupon != null));
            Intent intent = new Intent(Context, typeof(InviteFriendActivity));
            intent.PutExtra("CARD_ID", inviteFriendCoupon.Id);
            Context.StartActivity(intent);
        }

        /// <summary>
        /// The VK variant passes the card's Link as the extra argument, while the Facebook variant
        /// passes GroupId. Both use the shared web view tag, and neither shows anything unless
        /// Context is a FragmentActivity.
        /// </summary>
        public void ShowFollowGroupVkontakteScreen(FollowGroupVkontakteCard followGroupVkontakte)
        {
            DialogFragment dialog = WebViewDialogFragment.NewInstance(WebViewDialogFragment.ActionType.VkLike, followGroupVkontakte.FullLink, followGroupVkontakte.SuccessMessage, followGroupVkontakte.Link, followGroupVkontakte.Id);
            FragmentActivity fragmentActivity = Context as FragmentActivity;

            if (fragmentActivity != null)
            {
                dialog.Show(fragmentActivity.SupportFragmentManager, WebViewDialogFragmentTag);
            }
        }

        /// <summary>
        /// Opens the Facebook follow page in the web view dialog. An exception from the first
        /// attempt is logged, and then the same call is made once more.
        /// </summary>
        public void ShowFollowGroupFacebookScreen(FollowGroupFacebookCard followGroupFacebook)
        {
            try
            {
                ShowFollowGroupFacebookWebpageScreen(followGroupFacebook);
            }
            catch (Exception e)
            {
                LpLogger.LOG_W("Can't like facebook with web view: ", e);
                ShowFollowGroupFacebookWebpageScreen(followGroupFacebook);
            }
        }

        private static void ShowFollowGroupFacebookWebpageScreen(FollowGroupFacebookCard followGroupFacebook)
        {
            DialogFragment dialog = WebViewDialogFragment.NewInstance(WebViewDialogFragment.ActionType.FbLike, followGroupFacebook.FullLink, followGroupFacebook.SuccessMessage, followGroupFacebook.GroupId, followGroupFacebook.Id);
            FragmentActivity fragmentActivity = Context as FragmentActivity;

            if (fragmentActivity != null)
            {
                dialog.Show(fragmentActivity.SupportFragmentManager, WebViewDialogFragmentTag);
            }
        }

        /// <summary>
        /// Tripadvisor uses the shorter NewInstance overload, which takes only the link and the
        /// card id.
        /// </summary>
        public void ShowFollowTripadvisorScreen(AddReviewTripadvisorCard leaveReviewTripadvisor)
        {
            DialogFragment dialog = WebViewDialogFragment.NewInstance(WebViewDialogFragment.ActionType.TripAdvPost, leaveReviewTripadvisor.Link, leaveReviewTripadvisor.Id);
            FragmentActivity fragmentActivity = Context as FragmentActivity;

            if (fragmentActivity != null)
            {
                dialog.Show(fragmentActivity.SupportFragmentManager, WebViewDialogFragmentTag);
            }
        }

        /// <summary>
        /// Make-call cards and open-url cards share MultiBrandListActivity. MULTIBRAND_TYPE selects
        /// which list it shows, and CARD_ID names the card.
        /// </summary>
        public void ShowMakeCallCardScreen(MakeCallCard makeCall)
        {
            Intent intent = new Intent(Context, typeof(MultiBrandListActivity));
            intent.PutExtra("MULTIBRAND_TYPE", MultiBrandListActivity.MakeCallType);
            intent.PutExtra("CARD_ID", makeCall.Id);
            Context.StartActivity(intent);
        }

        public void ShowOpenUrlCardScreen(OpenUrlCard openUrl)
        {
            Intent intent = new Intent(Context, typeof(MultiBrandListActivity));
            intent.PutExtra("MULTIBRAND_TYPE", MultiBrandListActivity.OpenUrlType);
            intent.PutExtra("CARD_ID", openUrl.Id);
            Context.StartActivity(intent);            
        }

        /// <summary>
        /// The checks run in order: a card with at least one outlet, OpenGL ES 2.0 support, then
        /// Google Play Services. Each failed check returns without opening the map. The exception
        /// is an error thrown during the Play Services check, which is logged and then lets the map
        /// open anyway.
        /// </summary>
        public void ShowPosOnMapCardScreen(PosOnMapCard posOnMap)
        {
            if (posOnMap == null || posOnMap.Outlets.Count < 1)
            {
                LpLogger.LOG_E("No outlets to show on map!");
                return;
            }
            // check if device supports OpenGL v2, it is essential for maps library
            var activityManager = (ActivityManager) Context.GetSystemService("activity");
            ConfigurationInfo deviceConfigurationInfo = activityManager.DeviceConfigurationInfo;
            // ReqGlEsVersion keeps the major version in its upper 16 bits and the minor version in
            // the lower 16, so 0x00020000 is version 2.0 and any later version compares greater.
            bool supportsEs2 = deviceConfigurationInfo.ReqGlEsVersion >= 0x00020000; // Required OpenGL ES 2.0. Otherwise we cannot display map.
            if (!supportsEs2)
            {
                LpLogger.LOG_W("Device doesn't support OpenGL v2, so can't show maps!");
                return;
            }
            try
            {
                int statusCode = GooglePlayServicesUtil.IsGooglePlayServicesAvailable(Context);
                if (statusCode != ConnectionResult.Success)
                {
                    // A user-recoverable status goes to the current BaseActivity's handler with
                    // the status code in Arg2, so the activity can offer the recovery dialog. Any
                    // other failure shows the generic function-unavailable message. Both branches
                    // then return without opening the map.
                    if (GooglePlayServicesUtil.IsUserRecoverableError(statusCode))
                    {
                        Message msg = new Message();
                        msg.Arg1 = BaseActivity.MessageType.ShowUserRecoverableGpsErrorDialog;
                        msg.Arg2 = statusCode;

                        ((BaseActivity)Context).Handler.SendMessage(msg);
                        LpLogger.LOG_W("Google Maps lib in app is not available cause of \"user recoverable\" error with GooglePlayServices (status code = " + statusCode + ")");
                    }
                    else
                    {
                        ApplicationMessage.CreateOkMessage(MessageLogicType.SorryFunctionUnvailable, i18N.I18N.SORRY_FUNCTION_UNVAILABLE);

                        LpLogger.LOG_W("Google Maps lib in app is not available cause of unknown error with GooglePlayServices (status code = " + statusCode + ")");
                    }
                    return;
                }
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Error while checking availability of Google Play Services", e);
            }

            Intent intent = new Intent(Context, typeof(MapWithMarkersActivity));
            intent.PutExtra("CARD_ID", posOnMap.Id);
            Context.StartActivity(intent);
        }

        /// <summary>
        /// The outlet's details travel as separate extras instead of as an outlet id. CARD_ID
        /// identifies the map card the outlet came from. MetroStations and Phones must be non-null,
        /// because both are read directly.
        /// </summary>
        public void ShowPosOnMapOutletScreen(Outlet outlet, PosOnMapCard posOnMap)
        {
            Intent intent = new Intent(Context, typeof(OutletInfoActivity));
            intent.PutExtra("OUTLET_LATITUDE", outlet.Latitude);
            intent.PutExtra("OUTLET_LONGITUDE", outlet.Longitude);
            intent.PutExtra("OUTLET_NAME", outlet.Name);
            intent.PutExtra("OUTLET_ADRESS", outlet.Address);
            intent.PutStringArrayListExtra("OUTLET_METRO_STATIONS", outlet.MetroStations);
            // Each phone is sent as "show|call", with the text to display and the number to dial
            // joined by a vertical bar. The receiving screen has to split on "|".
            intent.PutStringArrayListExtra("OUTLET_PHONES", outlet.Phones.Select(phone => phone.PhoneToShow + "|" + phone.PhoneToCall).ToList());
            intent.PutExtra("OUTLET_OPENING_HOURS", outlet.OpeningHours);
            intent.PutExtra("CARD_ID", posOnMap.Id);
            Context.StartActivity(intent);
        }

        public void ShowPosOnMapNavigationScreen(Outlet outlet)
        {
        }

        public void ShowDeliveryOrMenuScreen()
        {
            Intent intent = new Intent(Context, typeof(DeliveryMenuActivity));
            Context.StartActivity(intent);
        }

        /// <summary>
        /// Delivery screens receive only ids: the category id here, and the menu item id in
        /// ShowDeliveryItemScreen.
        /// </summary>
        public void ShowDeliveryCategoryScreen(MenuCategory category)
        {
            Intent intent = new Intent(Context, typeof(CategoryActivity));
            intent.PutExtra("DELIVERY_CATEGORY_ID", category.Id);
            Context.StartActivity(intent);
        }

        public void ShowDeliveryItemScreen(MenuCard menuItem)
        {
            Intent intent = new Intent(Context, typeof(ItemActivity));
            intent.PutExtra("DELIVERY_MENU_ITEM_ID", menuItem.Id);
            Context.StartActivity(intent);
        }

        public void ShowDeliveryCartScreen()
        {
            Intent intent = new Intent(Context, typeof(CartActivity));
            Context.StartActivity(intent);
        }

        /// <summary>
        /// MultipleTask is added only when the slideshow is launched from StartActivity, the same
        /// as for the main screen and the phone confirmation screens.
        /// </summary>
        public void ShowSlideshowScreen()
        {
            Intent intent = new Intent(Context, typeof(SlideshowActivity));
            if (Context is StartActivity)
            {
                intent.AddFlags(ActivityFlags.MultipleTask);
            }
            Context.StartActivity(intent);
        }

        /// <summary>
        /// FormActivity serves several screens, and APPLICATION_SCREEN_TYPE picks the form card
        /// screen here. GetCurrentScreenType later reads the type back from the activity.
        /// </summary>
        public void ShowFormCardScreen(FormCard card)
        {
            Intent intent = new Intent(Context, typeof(FormActivity));
            intent.PutExtra("APPLICATION_SCREEN_TYPE", (int)ApplicationScreenType.FormCardScreen);
            intent.PutExtra("CARD_ID", card.Id);
            Context.StartActivity(intent);
        }

        /// <summary>
        /// Both restore account screens use RestoreAccountActivity, with the IS_TECHSUPPORT flag
        /// choosing the mode. The question mode needs a non-null question, because its Id is read.
        /// The flag notRememeberButtonShowsTechsupportScreen is passed through as the not-remember
        /// button option.
        /// </summary>
        public void ShowRestoreAccountScreen(BackendLibrary.Backend.ModelFolder.Questions.Question question, string text, bool notRememeberButtonShowsTechsupportScreen = false)
        {
            Intent intent = new Intent(Context,typeof(RestoreAccountActivity));
            intent.PutExtra("RESTORE_ACCOUNT_ACTIVITY_IS_TECHSUPPORT", false);
            intent.PutExtra("RESTORE_ACCOUNT_ACTIVITY_NOT_REMEMBER_BUTTON_OPTION", notRememeberButtonShowsTechsupportScreen);
            intent.PutExtra("RESTORE_ACCOUNT_ACTIVITY_TEXT", text);
            intent.PutExtra("RESTORE_ACCOUNT_ACTIVITY_QUESTION_ID", question.Id);
            Context.StartActivity(intent);
        }

        /// <summary>
        /// The tech support mode sends only the text. No question id or button option extra is set.
        /// </summary>
        public void ShowRestoreAccountTechsupportScreen(string text)
        {
            Intent intent = new Intent(Context, typeof(RestoreAccountActivity));
            intent.PutExtra("RESTORE_ACCOUNT_ACTIVITY_IS_TECHSUPPORT", true);
            intent.PutExtra("RESTORE_ACCOUNT_ACTIVITY_TEXT", text);
            Context.StartActivity(intent);
        }

        /// <summary>
        /// Puts the dialog id and message id into a bundle and posts it to the current
        /// BaseActivity's handler with a 1500 ms delay. The activity therefore gets the request 1.5
        /// seconds later instead of the dialog being built now.
        /// </summary>
        private static void ShowMessageDialogFragmentWithDelay(int dialogId, long messageId)
        {
            Bundle bundle = new Bundle();
            bundle.PutInt("DIALOG_FRAGMENT_DIALOG_ID", dialogId);
            bundle.PutLong("DIALOG_FRAGMENT_DIALOG_MESSAGE_ID", messageId);

            Message msg = new Message();
            msg.Arg1 = BaseActivity.MessageType.ShowMessageDialogFragment;
            msg.Data = bundle;

            (Context as BaseActivity).Handler.SendMessageDelayed(msg, 1500);
        }

        /// <summary>
        /// With showWithDelayAsExitFromScreen set, the work is handed to
        /// ShowMessageDialogFragmentWithDelay. Otherwise the dialog is made non-cancelable, so Back
        /// and outside taps do not close it, and it is added in a transaction tagged with the
        /// dialog id. CommitAllowingStateLoss avoids the exception a plain commit throws after the
        /// activity has saved its state. Any exception is logged with the message id and swallowed.
        /// </summary>
        public static void ShowMessageDialogFragment(int dialogId, long messageId, bool showWithDelayAsExitFromScreen = false)
        {
            try
            {
                if (showWithDelayAsExitFromScreen)
                {
                    ShowMessageDialogFragmentWithDelay(dialogId, messageId);
                    return;
                }

                DialogFragment dialog = MessageDialogFragment.NewInstance(dialogId, messageId);
                dialog.Cancelable = false;
                FragmentActivity fragmentActivity = Context as FragmentActivity;
                if (fragmentActivity != null)
                {
                    var ft = fragmentActivity.SupportFragmentManager.BeginTransaction();
                    ft.Add(dialog, dialogId.ToString());
                    ft.CommitAllowingStateLoss();
                }
            }
            catch (System.Exception e)
            {
                LpLogger.LOG_E("ShowMessageDialogFragment " + messageId.ToString(), e);
            }
        }

        /// <summary>
        /// Queues the message in the engine's message center instead of showing it directly. Its
        /// positive button dials tech support through the backend's frontend, and its negative
        /// button exits the app. A null message falls back to the localized failed-first-launch
        /// text.
        /// </summary>
        public void ShowFirstLaunchFuckUp(string message = null)
        {
            ApplicationMessage firstLaunchFuckUpMessage = new ApplicationMessage(
                MessageLogicType.FailedFirstLaunch,
                (message != null) ? message : i18N.I18N.FAILED_FIRST_LAUNCH,
                i18N.I18N.CALL, () =>
                {
                    LpBackend.Instance.Frontend.MakeCall(LpBackend.Instance.TechSupportPhoneToCall);
                }, () =>
                {
                    LpBackend.Instance.Frontend.ExitApplication();
                }, negativeButtonText: i18N.I18N.EXIT
            );

            Engine.MessageCenter.AddMessage(firstLaunchFuckUpMessage);
        }

        /// <summary>
        /// Uses the same call-or-exit message as the first-launch failure, with the no-network type
        /// and text.
        /// </summary>
        public void ShowFirstLaunchNoInternet()
        {
            ApplicationMessage firstLaunchFuckUpMessage = new ApplicationMessage(
                MessageLogicType.NoInternetConnection,
                i18N.I18N.REGISTRATION_NO_NETWORK,
                i18N.I18N.CALL, () =>
                {
                    LpBackend.Instance.Frontend.MakeCall(LpBackend.Instance.TechSupportPhoneToCall);
                }, () =>
                {
                    LpBackend.Instance.Frontend.ExitApplication();
                }, negativeButtonText: i18N.I18N.EXIT
            );

            Engine.MessageCenter.AddMessage(firstLaunchFuckUpMessage);
        }

        /// <summary>
        /// Uses the same call-or-exit message again, with the service-unavailable type and text.
        /// </summary>
        public void ShowFirstLaunchServiceUnavailable()
        {
            ApplicationMessage firstLaunchFuckUpMessage = new ApplicationMessage(
                MessageLogicType.FailedFirstLaunchServiceUnvailable,
                i18N.I18N.FAILED_FIRST_LAUNCH_SERVICE_UNVAILABLE,
                i18N.I18N.CALL, () =>
                {
                    LpBackend.Instance.Frontend.MakeCall(LpBackend.Instance.TechSupportPhoneToCall);
                }, () =>
                {
                    LpBackend.Instance.Frontend.ExitApplication();
                }, negativeButtonText: i18N.I18N.EXIT
            );

            Engine.MessageCenter.AddMessage(firstLaunchFuckUpMessage);
        }

        /// <summary>
        /// Shows a long toast on Context with the given text.
        /// </summary>
        public void ShowPopup(string text)
        {
            Toast.MakeText(Context, text, ToastLength.Long).Show();
        }

        public static void OpenUrl(string url)
        {
            if (url == null)
            {
                LpLogger.LOG_E("Trying to open url with null reference");
                return;
            }
                       
            if (url.StartsWith("http://") == false && url.StartsWith("https://") == false && url.StartsWith("market://") == false)
            {
                url = "http://" + url;
            }

            Intent intent = new Intent(Intent.ActionView, Uri.Parse(url));
            intent.AddCategory(Intent.CategoryBrowsable);
            Context.StartActivity(intent);
        }

        /// <summary>
        /// Opens the url in the in-app web view dialog under the shared tag, with an empty success
        /// message. Unlike OpenUrl, no scheme is added here.
        /// </summary>
        public static void OpenUrlInWebView(string url)
        {            
            DialogFragment dialog = WebViewDialogFragment.NewInstance(WebViewDialogFragment.ActionType.ShowUrl, url, "");
            FragmentActivity fragmentActivity = Context as FragmentActivity;

            if (fragmentActivity != null)
            {
                dialog.Show(fragmentActivity.SupportFragmentManager, WebViewDialogFragmentTag);
            }
        }

        /// <summary>
        /// OnApplicationClosed runs first, before StartActivity receives the exit flag.
        /// ExitApplication repeats this sequence for callers that go through IFrontend.
        /// </summary>
        public static void Exit()
        {
            // Save statistics and other stuff
            LpBackend.Instance.OnApplicationClosed();

            Intent intent = new Intent(Context, typeof(StartActivity));
            intent.PutExtra("FLAG_EXIT_APPLICATION", true);
            intent.AddFlags(ActivityFlags.ClearTop);
            Context.StartActivity(intent);
        }

        /// <summary>
        /// Estimates the decoded size as width × height × 4 bytes plus a 4 MB margin, and refuses
        /// when the heap headroom (maximum minus used) is smaller. For a 1000×800 image that is
        /// 3,200,000 + 4,194,304 = 7,394,304 bytes. The method returns true only when a bitmap was
        /// decoded and attached.
        /// </summary>
        public static bool LoadImageWithMemCheck(View imageView, LPImage lpImage, bool setAsBackground = false)
        {
            long maxMem = Runtime.GetRuntime().MaxMemory();
            long usedMem = Runtime.GetRuntime().TotalMemory() - Runtime.GetRuntime().FreeMemory();

            double newImageMem = lpImage.Size.Width * lpImage.Size.Height * 4 + 4 * 1024 * 1024;

            if (maxMem - usedMem < newImageMem)
            {
                LpLogger.LOG_W("Don't have enough memory to display image. Currently using " + usedMem + "b of maximum " + maxMem + "b.");
                return false;
            }

            try
            {
                byte[] imageBytes = lpImage.image;
				// DecodeByteArray returns null instead of throwing for bytes it cannot decode,
				// which is why the null check follows.
				Bitmap img = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
				if (img == null) 
				{
					LpLogger.LOG_E ("Got null bitmap after decoding byte array");
					return false;
				}
                // The background path wraps the bitmap in a drawable and works on any View. The
                // other path needs an ImageView, because the as cast yields null for any other
                // view.
                if (setAsBackground)
                {
                    imageView.SetBackgroundDrawable(new BitmapDrawable(img));
                }
                else
                {
                    (imageView as ImageView).SetImageBitmap(img);
                }
                return true;
            }
            catch (System.Exception e)
            {
                LpLogger.LOG_E("Error while creating image. Heap " + maxMem + "/" + usedMem + " (max/used) bytes. " + e);
                return false;
            }
        }

        /// <summary>
        /// Downloads synchronously and blocks until the whole body has arrived. WebClient
        /// exceptions reach the caller. The bytes are decoded with the runtime's default encoding,
        /// not with any charset the server declares.
        /// </summary>
        public static string GetPageContentByUrl(string urlString)
        {
            byte[] pageBytes;
            using (WebClient webClient = new WebClient())
            {
                pageBytes = webClient.DownloadData(urlString);
            }
            return System.Text.Encoding.Default.GetString(pageBytes);
        }

        /// <summary>
        /// Opens the wireless settings as a plain activity with no result expected, unlike
        /// OpenCheckConnectionSettings.
        /// </summary>
        public static void ShowConnectionSettingsScreen()
        {
            Intent intentOpenWirelessSettings = new Intent();
            intentOpenWirelessSettings.SetAction(Android.Provider.Settings.ActionWirelessSettings);

            SyvoTia.Context.StartActivity(intentOpenWirelessSettings);
        }

        #region image helpers

        /// <summary>
        /// The view must already be laid out, because its current Width and Height size the bitmap,
        /// and zero sizes make CreateBitmap fail. The background drawable is painted first and the
        /// view is drawn on top of it. With no background, the canvas is filled with transparent.
        /// </summary>
        public static Bitmap GetShotImageOfView(View view)
        {
            Bitmap bitmap = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);

            Canvas canvas = new Canvas(bitmap);
            Drawable bgDrawable = view.Background;
            if (bgDrawable != null)
            {
                bgDrawable.Draw(canvas);
            }
            else
            {
                canvas.DrawColor(Color.Transparent);
            }
            view.Draw(canvas);

            return bitmap;
        }

        /// <summary>
        /// ApplyDimension multiplies by the display density and the cast then truncates. For
        /// example, 10 dp at density 1.5 gives 15 px, while 3 dp gives 4.5, truncated to 4.
        /// </summary>
        public static int DpToPixels(int sizeInDp)
        {
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, sizeInDp, SyvoTia.Context.Resources.DisplayMetrics);
        }

        public static Bitmap LoadBitmap(byte[] imageBytes, int type)
        {
            return null;            
        }
                      
        #endregion

        /// <summary>
        /// Logs the used heap, total heap and maximum heap in bytes, formatted as "used : total
        /// &amp; max".
        /// </summary>
        public static void DumpMemory()
        {
            Log.Debug("[DBG]", (Runtime.GetRuntime().TotalMemory() - Runtime.GetRuntime().FreeMemory()) + " : " + Runtime.GetRuntime().TotalMemory() + " & " + Runtime.GetRuntime().MaxMemory());
        }

        /// <summary>
        /// Server messages become dialog fragments that implement the backend's message interfaces.
        /// Points-only messages get a SuperPointsDialogFragment. Each other kind below gets a
        /// MessageDialogFragment built from ServerMessageDialogId and the message id.
        /// </summary>
        public IMessageWithPoints CreatePointsOnlyMessage(BackendLibrary.Backend.Utils.Messages.Message serverMessage)
        {
            return SuperPointsDialogFragment.NewInstance(serverMessage.Id);
        }

        /// <summary>
        /// The text-field, selection, checkbox, stars and plain message kinds are all built the
        /// same way. Only the message id is passed, not the kind.
        /// </summary>
        public IMessageWithTextField CreateMessageWithTextField(BackendLibrary.Backend.Utils.Messages.Message message)
        {
            return MessageDialogFragment.NewInstance(ServerMessageDialogId, message.Id);
        }

        public IMessageSelectAnswer CreateMessageWithSelection(BackendLibrary.Backend.Utils.Messages.Message message)
        {
            return MessageDialogFragment.NewInstance(ServerMessageDialogId, message.Id);
        }

        public IMessageWithCheckBox CreateMessageWithCheckBox(BackendLibrary.Backend.Utils.Messages.Message message)
        {
            return MessageDialogFragment.NewInstance(ServerMessageDialogId, message.Id);
        }

        public IMessageWithStarsAndTextField CreateMessageWithStarsAndTextField(BackendLibrary.Backend.Utils.Messages.Message message)
        {
            return MessageDialogFragment.NewInstance(ServerMessageDialogId, message.Id);
        }

        public IPlainMessage CreatePlainTextMessage(BackendLibrary.Backend.Utils.Messages.Message message)
        {
            return MessageDialogFragment.NewInstance(ServerMessageDialogId, message.Id);
        }

        #region handling buttons in activities

        /// <summary>
        /// Same ClearTop start of StartActivity as the exit path, but with FLAG_RESTART_APPLICATION
        /// and without calling OnApplicationClosed first.
        /// </summary>
        public void RestartApplication()
        {
            Intent intent = new Intent(Context, typeof(StartActivity));
            intent.PutExtra("FLAG_RESTART_APPLICATION", true);
            intent.AddFlags(ActivityFlags.ClearTop);
            Context.StartActivity(intent);
        }

        /// <summary>
        /// Follows the same sequence as the static Exit, reachable through IFrontend. The exit
        /// buttons of the first-launch messages above call it.
        /// </summary>
        public void ExitApplication()
        {
            // Save statistics and other stuff
            LpBackend.Instance.OnApplicationClosed();

            Intent intent = new Intent(Context, typeof(StartActivity));
            intent.PutExtra("FLAG_EXIT_APPLICATION", true);
            intent.AddFlags(ActivityFlags.ClearTop);
            Context.StartActivity(intent);
        }

        /// <summary>
        /// Opens the general settings screen for a result with request code 0, so the result comes
        /// back to the current activity's OnActivityResult. Context must be an Activity here.
        /// </summary>
        public void OpenCheckConnectionSettings()
        {
            (Context as Activity).StartActivityForResult(new Intent(Android.Provider.Settings.ActionSettings), 0);
        }

        /// <summary>
        /// When Context is null, the direct cast yields null and the result is Default.
        /// FormActivity reports its own ApplicationScreenType, because this class starts it for the
        /// personal info, form card and delivery order screens. Activities not listed here also map
        /// to Default.
        /// </summary>
        public ApplicationScreenType GetCurrentScreenType()
        {
            Activity activity = (Activity)Context;
            if (activity == null)
            {
                return ApplicationScreenType.Default;
            }
            else if (activity is ShowCouponActivity)
            {
                return ApplicationScreenType.CardScreen;
            }
            else if (activity is ValidationScreenActivity)
            {
                return ApplicationScreenType.CardValidationScreen;
            }
            else if (activity is DebugActivity)
            {
                return ApplicationScreenType.DebugScreen;
            }
            else if (activity is OutletInfoActivity)
            {
                return ApplicationScreenType.OutletScreen;
            }
            else if (activity is InfoScreenActivity)
            {
                return ApplicationScreenType.InfoScreen;
            }
            else if (activity is InviteFriendActivity)
            {
                return ApplicationScreenType.InviteFriendScreen;
            }
            else if (activity is MainScreenActivity)
            {
                return ApplicationScreenType.MainScreen;
            }
            else if (activity is MultiBrandListActivity)
            {
                return ApplicationScreenType.MultiItemScreen;
            }
            else if (activity is FormActivity)
            {
                return (activity as FormActivity).ApplicationScreenType;
            }
            else if (activity is MapWithMarkersActivity)
            {
                return ApplicationScreenType.PosOnMapScreen;
            }
            else if (activity is StartActivity)
            {
                return ApplicationScreenType.SplashScreen;
            }
            else if (activity is SumInputActivity)
            {
                return ApplicationScreenType.SumInputScreen;
            }
            else if (activity is CartActivity)
            {
                return ApplicationScreenType.DeliveryCartScreen;
            }
            else if (activity is CategoryActivity)
            {
                return ApplicationScreenType.DeliveryCategoryScreen;
            }
            else if (activity is DeliveryMenuActivity)
            {
                return ApplicationScreenType.DeliveryMainMenuScreen;
            }
            else if (activity is ItemActivity)
            {
                return ApplicationScreenType.DeliveryMenuItemScreen;
            }    
            
            return ApplicationScreenType.Default;
        }

        #region sending sms

        /// <summary>
        /// Returns a multi-line dump of the activity's class, task id, root flag and intent. Flags
        /// are added only when the intent exists, and each extra's key and value only when the
        /// intent has a non-empty extras bundle.
        /// </summary>
        public static string GetTextForLoggingTasks(Activity activity, string comment)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(" --- Android Tasks And Back Stack ---  ").Append(Environment.NewLine);

            sb.Append(" Called ").Append(activity.Class.Name).Append(" - ").Append(comment).Append(Environment.NewLine);
            sb.Append(" Activity - task id: ").Append(activity.TaskId.ToString()).Append(" is Root: ").Append(activity.IsTaskRoot.ToString()).Append(Environment.NewLine);
            sb.Append(" Intent: ").Append(activity.Intent).Append(Environment.NewLine);
            sb.Append(Environment.NewLine);

            if (activity.Intent != null)
            {
                sb.Append("     ").Append("Flags: ").Append(activity.Intent.Flags).Append(Environment.NewLine);
            }

            if (activity.Intent != null && activity.Intent.Extras != null && !activity.Intent.Extras.IsEmpty)
            {
                // extras
                var extras = activity.Intent.Extras;
                sb.Append("     ").Append("Extras: ").Append(Environment.NewLine);
                foreach (var key in extras.KeySet())
                {
                    sb.Append("     ").Append(key).Append(" ").Append(extras.Get(key)).Append(Environment.NewLine);
                }                
            }
            return sb.ToString();
        }

        /// <summary>
        /// Logs a shorter block at warning level: the comment, the activity class, the task id, the
        /// root flag and the intent, without flags or extras.
        /// </summary>
        public static void LogTasksAndBackStackStatistics(Activity activity, string comment)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(" --- Android Tasks And Back Stack ---  ");
            sb.Append(" Comment:  ").Append(comment).Append(Environment.NewLine);

            sb.Append(" Called from ").Append(activity.Class.Name).Append(" task id: ").Append(activity.TaskId.ToString()).Append(" is Root: ").Append(activity.IsTaskRoot.ToString()).Append(Environment.NewLine);
            sb.Append(" Intent:  ").Append(comment).Append(Environment.NewLine);
            sb.Append("     ").Append(activity.Intent).Append(Environment.NewLine);
            sb.Append(Environment.NewLine);
            LpLogger.LOG_W(sb.ToString());
        }

        #region handling buttons in baseactivity

        /// <summary>
        /// Shows the same generic please-wait progress dialog whichever network type is passed.
        /// </summary>
        public void ShowLoadingIndicatorOnSocialNetworkButton(SocialNetworks.SocialAccount.SocialNetworkType type)
        {
            ShowLoadingIndicator(i18N.I18N.PLEASE_WAIT);
        }

        public void HideLoadingIndicatorOnSocialNetworkButtons()
        {
            HideLoadingIndicator();
        }

        #endregion

        /// <summary>
        /// Pay-by-SMS cards open in the shared coupon screen, marked with PayBySmsType.
        /// </summary>
        public void ShowPayBySmsCardScreen(PayBySmsCard payBySmsCard)
        {
            ShowCouponScreen(payBySmsCard.Id, ShowCouponActivity.PayBySmsType);
        }

        /// <summary>
        /// Opens the messaging app addressed to phoneNumber, with smsText filled in through the
        /// sms_body extra; the user still sends it. If no app can handle this, the
        /// function-unavailable message is shown.
        /// </summary>
        public void OpenSendSmsMessageScreen(string smsText, string phoneNumber)
        {
            try
            {
                Intent sendSMSIntent = new Intent(Intent.ActionView, Uri.Parse("sms:"+ phoneNumber));
                sendSMSIntent.PutExtra("sms_body", smsText);
                Context.StartActivity(sendSMSIntent);
            }
            catch (ActivityNotFoundException e)
            {
                LpLogger.LOG_W("This device : " + Build.Model + Build.VERSION.Codename + " - doesn't support sending sms!", e);
                ApplicationMessage.CreateOkMessage(MessageLogicType.SorryFunctionUnvailable, i18N.I18N.SORRY_FUNCTION_UNVAILABLE);
            }
        }

        /// <summary>
        /// The promo code is appended after a space only when the model has one. Otherwise the main
        /// text is just the upper-cased label. The QR code encodes the card's QrCodeLink.
        /// </summary>
        public void ShowInviteFriendQRCodeScreen(InviteFriendCard card)
        {
            Intent intent = new Intent(Context, typeof(ShowQrCodeActivity));
            intent.PutExtra("VALIDATION_SCREEN_TITLE_TEXT", i18N.I18N.INVITE_FRIEND_QRCODE_ENTER_PROMOCODE_AT_LAUNCH);
            var promoCode = Engine.Model.InviteFriendPromoCode;
            intent.PutExtra("VALIDATION_SCREEN_MAIN_TEXT", i18N.I18N.INVITE_FRIEND_QRCODE_PROMOCODE.ToUpper() + (promoCode == null ? "" : " " + promoCode.Code));
            var bitMatrix = QRCodeGenerator.GenerateQrCodeBits(card.QrCodeLink);
            byte[] bytesToPass = ConvertBitMatrixToByteArray(bitMatrix);
            intent.PutExtra("QR_CODE", bytesToPass);
            Context.StartActivity(intent);
        }

        public bool IsNativeAppExist(SocialNetworks.SocialAccount.SocialNetworkType type)
        {
            return new SocialHelper(type).IsNativeApplicationExist();
        }

        /// <summary>
        /// Maps each of the four networks to its posting action. Any other type keeps
        /// ActionFinished. The web view dialog receives the whole card.
        /// </summary>
        public void SocialNetworkLogin(SocialNetworks.SocialAccount.SocialNetworkType type, InviteFriendCard card)
        {
            WebViewDialogFragment.ActionType actionType = WebViewDialogFragment.ActionType.ActionFinished;
            switch (type)
            {
                case SocialNetworks.SocialAccount.SocialNetworkType.Facebook:
                    actionType = WebViewDialogFragment.ActionType.FbPost;
                    break;
                case SocialNetworks.SocialAccount.SocialNetworkType.Vkontakte:
                    actionType = WebViewDialogFragment.ActionType.VkPost;
                    break;
                case SocialNetworks.SocialAccount.SocialNetworkType.Twitter:
                    actionType = WebViewDialogFragment.ActionType.TwPost;
                    break;
                case SocialNetworks.SocialAccount.SocialNetworkType.Odnoklassniki:
                    actionType = WebViewDialogFragment.ActionType.OkPost;
                    break;
            }


            DialogFragment dialog = WebViewDialogFragment.NewInstance(actionType, card);
            FragmentActivity fragmentActivity = Context as FragmentActivity;

            if (fragmentActivity != null)
            {
                dialog.Show(fragmentActivity.SupportFragmentManager, WebViewDialogFragmentTag);
            }
        }

        /// <summary>
        /// Picks the posted-confirmation dialog for the network, with the card id in the message id
        /// slot. Any type not listed shows nothing.
        /// </summary>
        public void ShowInviteFriendPostMessage(SocialNetworks.SocialAccount.SocialNetworkType type, InviteFriendCard card)
        {
            switch (type)
            {
                case SocialNetworks.SocialAccount.SocialNetworkType.Facebook:
                    ShowMessageDialogFragment((int)MessageDialogFragment.HintTypes.InviteFriendFacebookPosted, card.Id);
                    break;
                case SocialNetworks.SocialAccount.SocialNetworkType.Vkontakte:
                    ShowMessageDialogFragment((int)MessageDialogFragment.HintTypes.InviteFriendVkontaktePosted, card.Id);
                    break;
                case SocialNetworks.SocialAccount.SocialNetworkType.Odnoklassniki:
                    ShowMessageDialogFragment((int)MessageDialogFragment.HintTypes.InviteFriendOdnoklassnikiPosted, card.Id);
                    break;
                case SocialNetworks.SocialAccount.SocialNetworkType.Twitter:
                    ShowMessageDialogFragment((int)MessageDialogFragment.HintTypes.InviteFriendTwitterPosted, card.Id);
                    break;
            }
        }

        /// <summary>
        /// Twitter gets its own wall text, and every other network uses WallText. The card's LpLink
        /// is sent with the text to the native app.
        /// </summary>
        public void ShowNativePostMessage(SocialNetworks.SocialAccount.SocialNetworkType type, InviteFriendCard card)
        {
            SocialHelper helper = new SocialHelper(type);
            string text = type == SocialNetworks.SocialAccount.SocialNetworkType.Twitter ? card.WallTextTwitter : card.WallText;
            helper.PostMessageWithNativeApp(new SocialNetworks.SocialMessage(text, card.LpLink));
        }
        #endregion

        /// <summary>
        /// Only the card id is passed, as CARD_ID.
        /// </summary>
        public void ShowIxteNixInviteFriendDescriptionScreen(InviteFriendCard inviteFriendCard)
        {
            Intent intent = new Intent(Context, typeof(IxteNixInviteFriendDescriptionActivity));
            intent.PutExtra("CARD_ID", inviteFriendCard.Id);
            Context.StartActivity(intent);
        }

        public void ShowIxteNixInviteFriendSocialScreen(InviteFriendCard card, string qrCodeString)
        {
            Intent intent = new Intent(Context, typeof(IxteNixInviteFriendSocialActivity));
            intent.PutExtra("CARD_ID", card.Id);
            Context.StartActivity(intent);
        }

        #region clover for bk
        public void ShowIxteNixHintOnMainScreen()
        {
            DialogFragment dialog = IxteNixMainScreenHintFragment.NewInstance();
            FragmentActivity fragmentActivity = Context as FragmentActivity;

            if (fragmentActivity != null)
            {
                // The IxteNix hint is tagged with its hint type number, the same way
                // ShowHintFragment tags hints.
                dialog.Show(fragmentActivity.SupportFragmentManager, ((int)HintDialogFragment.HintTypes.HINT_IXTENIX_MAIN_SCREEN).ToString());
            }
        }

        public void HideIxteNixHintOnMainScreen()
        {
            // ignore
        }

        #endregion

        #region social


        /// <summary>
        /// Shows the phone donation dialog with the application message's id.
        /// </summary>
        public void ShowSmsDonationMessage(ApplicationMessage message)
        {
            ShowMessageDialogFragment((int)MessageDialogFragment.HintTypes.PhoneDonationMessage, message.Id);
        }
        #endregion

        #region delivery

        /// <summary>
        /// The cart panel and the add and remove controls exist only on delivery screens. These
        /// calls therefore return silently unless Context is a BaseDelivery.
        /// </summary>
        public void ShowDeliveryCartPanel()
        {
            if ((Context is BaseDelivery) == false)
            {
                return;
            }

            (Context as BaseDelivery).ShowCartBar();                        
        }

        public void HideDeliveryCartPanel()
        {
            if ((Context is BaseDelivery) == false)
            {
                return;
            }

            (Context as BaseDelivery).HideCartBar();
        }

        /// <summary>
        /// Opens FormActivity in delivery order mode. Only the screen type goes into the intent.
        /// </summary>
        public void ShowDeliveryOrderFormScreen(List<BackendLibrary.Backend.ModelFolder.Questions.Question> questions, string text)
        {
            Intent intent = new Intent(Context, typeof(FormActivity));
            intent.PutExtra("APPLICATION_SCREEN_TYPE", (int)ApplicationScreenType.DeliveryOrderFormScreen);
            Context.StartActivity(intent);
        }

        public void ShowDeliveryAddToCartControl()
        {
            if ((Context is BaseDelivery) == false)
            {
                return;
            }

            (Context as BaseDelivery).ShowDeliveryAddToCartControl();
        }

        public void ShowDeliveryAddRemoveControl()
        {
            if ((Context is BaseDelivery) == false)
            {
                return;
            }

            (Context as BaseDelivery).ShowDeliveryAddRemoveControl();
        }

        #endregion

        #region qr code card
        /// <summary>
        /// Follows the same QR flow as the other validation screens, with an empty main text, and
        /// no calling activity is finished.
        /// </summary>
        public void ShowQRCodeCardValidationScreen(string textToShowOnValidationScreen, string qrString, ShowQRCodeCard showQrCodeCard)
        {
            Intent intent = new Intent(Context, typeof(ValidationScreenActivity));
            intent.PutExtra("VALIDATION_SCREEN_TITLE_TEXT", textToShowOnValidationScreen);
            intent.PutExtra("VALIDATION_SCREEN_MAIN_TEXT", "");
            var bitMatrix = QRCodeGenerator.GenerateQrCodeBits(qrString);
            byte[] bytesToPass = ConvertBitMatrixToByteArray(bitMatrix);
            intent.PutExtra("QR_CODE", bytesToPass);
            intent.PutExtra("VALIDATION_TYPE", (int)ValidationScreenActivity.ValidationType.ShowQRCodeCard);
            Context.StartActivity(intent);
        }
        #endregion

        #region progress indicator
        /// <summary>
        /// The text travels in a bundle under PROGRESS_DIALOG_TEXT, and the activity's handler
        /// shows the progress dialog.
        /// </summary>
        public void ShowLoadingIndicator(string text)
        {
            Bundle bundle = new Bundle();
            Message msg = new Message();
            msg.Arg1 = BaseActivity.MessageType.ShowProgressDialog;
            bundle.PutString("PROGRESS_DIALOG_TEXT", text);
            msg.Data = bundle;

            (Context as BaseActivity).Handler.SendMessage(msg);
        }

        /// <summary>
        /// Posts HideProgressDialog, the counterpart of ShowLoadingIndicator. It carries no data.
        /// </summary>
        public void HideLoadingIndicator()
        {
            Message msg = new Message();
            msg.Arg1 = BaseActivity.MessageType.HideProgressDialog;

            (Context as BaseActivity).Handler.SendMessage(msg);
        }
        #endregion

        #region phone confirmation

        /// <summary>
        /// MultipleTask is added only when coming from StartActivity, the same as for the main
        /// screen and the slideshow.
        /// </summary>
        public void ShowPhoneConfirmationEnterPhoneScreen(string textWhyConfirm)
        {
            Intent intent = new Intent(Context, typeof(PhoneConfirmationEnterPhoneActivity));
            intent.PutExtra("PHONE_CONFIRMATION_ENTER_PHONE_ACTIVITY_TEXT", textWhyConfirm);
            if (Context is StartActivity)
            {
                intent.AddFlags(ActivityFlags.MultipleTask);
            }
            Context.StartActivity(intent);

            // The slideshow is finished once the enter-phone screen starts from it, so Back there
            // closes the app as it does when the start screen opens it.
            if (Context is SlideshowActivity)
            {
                (Context as Activity).Finish();
            }
        }

        /// <summary>
        /// The enter-phone screen is finished before the code screen starts, so Back from entering
        /// the code does not return to it. Finish only schedules the close, so the StartActivity
        /// call that follows still runs on a live Context.
        /// </summary>
        public void ShowPhoneConfirmationEnterCodeScreen()
        {
            Intent intent = new Intent(Context, typeof(PhoneConfirmationEnterCodeActivity));
            if (Context is StartActivity || Context is PhoneConfirmationEnterPhoneActivity)
            {
                intent.AddFlags(ActivityFlags.MultipleTask);
            }
            if (Context is PhoneConfirmationEnterPhoneActivity)
            {
                (Context as Activity).Finish();
            }
            Context.StartActivity(intent);
        }
        #endregion

        #endregion

        #endregion
    }
}
