/*
 * Shows a card's validation screen, built from the extras of the launching Intent: title and main
 * texts, card id, validation type, whether to show a QR code, an optional digital validation code
 * and the QR image bytes. OnCreate applies the settings common to all types first, then changes
 * the layout for each validation type, and tells the backend the screen opened. Pressing the
 * navigation button or back goes through ExitFromTheScreen, which picks the backend done-callback
 * for the validation type. _validationType, _card and _shouldShowQrCode are set once in OnCreate
 * and read again on exit and in OnStop.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.Utils;
using BackendLibrary.Utils.i18n;

using Frontend.Helpers;

using Color = Android.Graphics.Color;
using Debug = System.Diagnostics.Debug;
using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;
using Frontend.Activities;

namespace Frontend.Activities
{
    [Activity(Theme = "@style/Theme.LP", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ValidationScreenActivity : BaseActivity
    {
        /// <summary>
        /// Each member takes the number of the matching Consts.ValidationCardType constant, so
        /// casting between this enum and the int extra keeps the same value.
        /// </summary>
        public enum ValidationType
        {
            BonusCard = Consts.ValidationCardType.BONUS_CARD,
            DiscountCard = Consts.ValidationCardType.DISCOUNT_CARD,
            Present = Consts.ValidationCardType.PRESENT,
            PayWithPointsCard = Consts.ValidationCardType.PAY_WITH_POINTS,
            ShowQRCodeCard = Consts.ValidationCardType.SHOW_QR_CODE_CARD
        }

        private TextView _titleUnderQrText;
        private TextView _mainUnderQrText;
        private ViewGroup _main;
        private ImageView _qrCode;

        /// <summary>
        /// Raw int from the "VALIDATION_TYPE" extra, or -1 when it is absent; both switches and
        /// OnBackPressed compare it with the Consts.ValidationCardType constants.
        /// </summary>
        private int _validationType;
        private string _digitalValidationCode;
        private Card _card;
        /// <summary>
        /// Starts from the "NEED_TO_SHOW_QRCODE" extra, which defaults to true; OnCreate may clear
        /// it, and the present exit path reads it again.
        /// </summary>
        private bool _shouldShowQrCode;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Stores this activity in SyvoTia.Context, the property
            // SuperPointsDialogFragment.ShowMessage reads to find an activity to host its dialog.
            SyvoTia.Context = this;

            SetContentView(Resource.Layout.ValidationScreenLayout);

            _titleUnderQrText = FindViewById<TextView>(Resource.Id.validaton_activity_under_qr_title_text);
            _mainUnderQrText = FindViewById<TextView>(Resource.Id.validaton_screen_under_qr_main_text);
            _main = FindViewById<ViewGroup>(Resource.Id.validaton_screen_panel);
            _qrCode = FindViewById<ImageView>(Resource.Id.validation_screen_qrcode);

            var doneText = LpBackend.Instance.IsFeatureActive("teaspoon-integration") ? I18N.CLOSE : I18N.DONE;
            // The handler reads _validationType only when clicked, after OnCreate has set it
            // further down.
            SetNavigationButtons(doneText, (sender, args) =>
            {
                ExitFromTheScreen(_validationType);
            });

            _titleUnderQrText.Text = this.Intent.GetStringExtra("VALIDATION_SCREEN_TITLE_TEXT");
            _mainUnderQrText.Text = this.Intent.GetStringExtra("VALIDATION_SCREEN_MAIN_TEXT");

            // A missing extra gives id -1, and _card can be null; the present case and OnStop both
            // work with that null.
            _card = LpBackend.Instance.GetCard(this.Intent.GetIntExtra("CARD_ID", -1));

            _validationType = this.Intent.GetIntExtra("VALIDATION_TYPE", -1);

            _shouldShowQrCode = this.Intent.GetBooleanExtra("NEED_TO_SHOW_QRCODE", true);
            _digitalValidationCode = this.Intent.GetStringExtra("DIGITAL_VALIDATION_CODE");
            // With a digital code, the code and its title are shown, the card image and the
            // under-QR text panel are hidden, and the panel takes the done background color.
            if (!string.IsNullOrEmpty(_digitalValidationCode))
            {
                FindViewById<TextView>(Resource.Id.validation_screen_digital_validation_code).Visibility = ViewStates.Visible;
                FindViewById<TextView>(Resource.Id.validation_screen_digital_validation_code).Text = _digitalValidationCode;

                FindViewById<TextView>(Resource.Id.validation_screen_digital_validation_title).Visibility = ViewStates.Visible;
                FindViewById<TextView>(Resource.Id.validation_screen_digital_validation_title).Text = I18N.PRESENT_VALIDATION_SCREEN_DIGITAL_VALIDATION_CODE;

                FindViewById<TextView>(Resource.Id.validaton_activity_under_qr_title_text).Visibility = ViewStates.Visible;

                FindViewById<ImageView>(Resource.Id.validation_screen_card_image).Visibility = ViewStates.Gone;
	            FindViewById<LinearLayout>(Resource.Id.validation_screen_under_qr_text).Visibility = ViewStates.Gone;
                _main.SetBackgroundColor(Resources.GetColor(Resource.Color.done_screen_background_color));

                // When a digital code is shown on a screen under 720 pixels high, the QR code is
                // hidden whatever the extra said; for example, a 640-pixel screen sets
                // _shouldShowQrCode to false.
                if (LpBackend.Instance.PlatformConfiguration.GetScreenHeightPx() < 720)
                {
                    _shouldShowQrCode = false;
                }
            }
            else
            {
                FindViewById<TextView>(Resource.Id.validation_screen_digital_validation_code).Visibility = ViewStates.Gone;
                FindViewById<TextView>(Resource.Id.validation_screen_digital_validation_title).Visibility = ViewStates.Gone;
                FindViewById<TextView>(Resource.Id.validaton_activity_under_qr_title_text).Visibility = ViewStates.Gone;
            }

            if (_shouldShowQrCode)
            {
                FindViewById<ViewGroup>(Resource.Id.validation_screen_qrcode_layout).Visibility = ViewStates.Visible;

                // The QR image arrives as raw bytes in the "QR_CODE" extra.
                LoadImage(_qrCode, this.Intent.GetByteArrayExtra("QR_CODE"), Consts.ImageTypesToLoad.QRcode);
            }
            else
            {
                FindViewById<ViewGroup>(Resource.Id.validation_screen_qrcode_layout).Visibility = ViewStates.Gone;
            }

            // This runs after the common setup, so its settings override it; for example,
            // SHOW_MARKET_QR_CODE paints an opaque white background over the done color set above.
            switch (_validationType)
            {

                case Consts.ValidationCardType.BONUS_CARD:
                    break;

                case Consts.ValidationCardType.SHOW_MARKET_QR_CODE:
                    _main.SetBackgroundColor(new Color(255, 255, 255, 255));
                    break;

                case Consts.ValidationCardType.PRESENT:

                    if(_card != null)
                    {
                        // The cast requires the card with this id to be a Present; any other Card
                        // type throws InvalidCastException here.
                        var coupon = (Present)_card;
                        FindViewById<ImageView>(Resource.Id.validation_screen_card_image).Visibility = ViewStates.Gone;
                        // Without a digital code, the coupon's front image becomes the panel
                        // background, and its preview text and short description replace the texts
                        // from the Intent; with one, only the title is replaced.
                        if (string.IsNullOrEmpty(_digitalValidationCode))
                        {
                            LoadLPImage(_main, coupon.FrontsideImage, Consts.ImageTypesToLoad.BackgroundImage);

                            _titleUnderQrText.Text = coupon.PreviewText;
                            _mainUnderQrText.Text = coupon.ShortDescription;
                        }
                        else
                        {
                            FindViewById<TextView>(Resource.Id.validaton_activity_under_qr_title_text).Text = coupon.PreviewText;
                        }
                    } 

                    break;

                case Consts.ValidationCardType.PAY_WITH_POINTS:

                    // Looks the card up again by the same "CARD_ID" extra; if none is found, the
                    // layout keeps its defaults.
                    var card = LpBackend.Instance.GetCard(this.Intent.GetIntExtra("CARD_ID", -1));
                    if(card != null)
                    {
                        FindViewById<ImageView>(Resource.Id.validation_screen_card_image).Visibility = ViewStates.Gone;

                        LoadLPImage(_main, card.FrontsideImage, Consts.ImageTypesToLoad.BackgroundImage);
                    }

                    break;

                case Consts.ValidationCardType.DISCOUNT_CARD:
                    break;


            }

            LpBackend.Instance.OnValidationScreenOpened();
        }

        /// <summary>
        /// Maps the validation type to the matching backend done-callback; a type not listed here
        /// does nothing, so the screen stays open.
        /// </summary>
        private void ExitFromTheScreen(int validationType)
        {
            switch (validationType)
            {
                case Consts.ValidationCardType.BONUS_CARD:
                {
                    LpBackend.Instance.OnClickedDoneButtonOnBonusCardValidationScreen();
                    UserConfirmedExit();
                    break;
                }
                case Consts.ValidationCardType.DISCOUNT_CARD:
                {
                    LpBackend.Instance.OnClickedDoneButtonOnDiscountCardValidationScreen();
                    UserConfirmedExit();
                    break;
                }
                case Consts.ValidationCardType.PRESENT:
                {
                    // A menu present that is not bought with points and shows no QR is simply
                    // closed, with no confirmation sent to the backend; so is a card that was not
                    // found or is not a Present.
                    if (_shouldShowQrCode || (_card is Present && ((_card as Present).IsCardForPoints() || !(_card as Present).IsCardFromMenu())))
                    {
                        LpBackend.Instance.OnClickedDoneButtonOnPresentValidationScreen(Intent.GetIntExtra("CARD_ID", -1));
                    }
                    else
                    {
                        // Calls the base implementation directly because the override below would
                        // route back into this method again.
                        base.OnBackPressed();
                    }
                    break;
                }
                case Consts.ValidationCardType.PAY_WITH_POINTS:
                {
                    // Unlike the other card types, this case does not call UserConfirmedExit.
                    LpBackend.Instance.OnClickedDoneButtonOnPayWithPointsCardValidationScreen();
                    break;
                }
                case Consts.ValidationCardType.SHOW_QR_CODE_CARD:
                {
                    LpBackend.Instance.OnClickedDoneButtonOnShowQRCodeCardValidationScreen();
                    UserConfirmedExit();
                    break;
                }
                case Consts.ValidationCardType.SHOW_MARKET_QR_CODE:
                {
                    // Only the market QR code type finishes the activity from this method itself.
                    Finish();
                    break;
                }
            }
        }

        public void UserConfirmedExit()
        {
        }

        public override void OnBackPressed()
        {
            // A missing "VALIDATION_TYPE" extra gives -1, which falls through to the platform's
            // default back handling.
            if (_validationType > 0)
            {
                ExitFromTheScreen(_validationType);
                return;
            }

            base.OnBackPressed();
        }

        protected override void OnStop()
        {
            base.OnStop();

            // Runs whenever the activity stops, not only when it exits, and passes _card even if
            // it is null.
            LpBackend.Instance.OnValidationScreenClosed(_card);
        }

    }
}
