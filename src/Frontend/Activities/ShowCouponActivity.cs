/*
 * Shows the card named by the CARD_ID intent extra on a coupon screen with two panels, a short
 * description and an HTML details view, one visible at a time. OnCreate binds the views, loads the
 * card from LpBackend and calls ShowCouponDescription. The bottom buttons then switch between
 * ShowCouponDescription and ShowOfferDetails, or hand the card to LpBackend to redeem, pay, call
 * or open a URL. The card's type, its action buttons and whether it has details text decide which
 * buttons and rows appear. All handlers share _card and _cardId, and OnContentUpdated redraws the
 * background when the backend reports new content for this card.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Utils.i18n;
using static Frontend.Helpers.Consts;

namespace Frontend.Activities
{
    /// <summary>
    /// SingleTask keeps at most one instance in its task; launching it again reuses that instance,
    /// which is then made anew for the new card.
    /// </summary>
    [Activity(Theme = "@style/Theme.LP", LaunchMode = Android.Content.PM.LaunchMode.SingleTask, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ShowCouponActivity : BaseActivity
    {
        public const int PresentType = 1, OfferType = 2, PayWithPointsType = 3, PayBySmsType = 4;

        private Card _card;
        private int _cardId;
        private ViewGroup _topNavigation;
        private ViewGroup _offerDetails;
        private ViewGroup _shortDescription;
        private ViewGroup _presentAmount;

        private ImageView _backgroundImageView;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SyvoTia.Context = this;

            SetContentView(Resource.Layout.ShowCoupon);

            _topNavigation = FindViewById<ViewGroup>(Resource.Id.SmallNavigation);
            _offerDetails = FindViewById<ViewGroup>(Resource.Id.ShowCouponSecontScreen);
            _shortDescription = FindViewById<ViewGroup>(Resource.Id.Coupon_Short_Description);
            _presentAmount = FindViewById<ViewGroup>(Resource.Id.ShowCoupon_PresentAmount);
            _backgroundImageView = FindViewById<ImageView>(Resource.Id.imageview);

            // Kept in _cardId so that OnResume and OnContentUpdated can still name this card after
            // _card is replaced.
            _cardId = Intent.GetIntExtra("CARD_ID", -1);
            _card = LpBackend.Instance.GetCard(_cardId);
            // Points are hidden for offers and whenever the hide_points_everywhere feature is on;
            // ShowCouponDescription sets this visibility again right afterwards.
            if (_card is Offer || LpBackend.Instance.IsFeatureActive("hide_points_everywhere"))
                _topNavigation.Visibility = ViewStates.Gone;
            var pointsLabel = FindViewById<TextView>(Resource.Id.SmallBarText);
            // Uses the invariant culture, so the number's format does not follow the device
            // locale.
            pointsLabel.Text = LpBackend.Instance.Points.ToString(CultureInfo.InvariantCulture);
            // The background is drawn here only if the image has already loaded; otherwise
            // OnContentUpdated can draw it later.
            if (_card.FrontsideImage.IsLoaded())
            {
                 LoadLPImage(_backgroundImageView, _card.FrontsideImage, ImageTypesToLoad.ImageView);
            }

            ShowCouponDescription();
        }

        /// <summary>
        /// SingleTask hands a coupon opened again to this instance; the screen is made anew for the
        /// new intent's card.
        /// </summary>
        protected override void OnNewIntent(Android.Content.Intent intent)
        {
            base.OnNewIntent(intent);
            // Intent is replaced before Recreate so the rebuilt OnCreate reads CARD_ID from the
            // new intent rather than the first one.
            Intent = intent;
            Recreate();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Runs each time the screen comes back to the foreground, not only when it is first
            // shown, so the backend hears of each showing of this card.
            LpBackend.Instance.OnPresentScreenOpened(_cardId);
            LpLogger.LOG_I("Show coupon Activity for coupon " + _cardId + " displayed");
        }

        private void NavigateToOfferDetails(object sender, EventArgs args)
        {
            ShowOfferDetails();
        }

        private void ShowOfferDetails()
        {
            // Only coupons carry details text; for any other card the screen is left as it is.
            var offer = _card as Coupon;
            if (offer == null)
                return;

            // The details panel takes the place of the points bar and the short description;
            // ShowCouponDescription brings them back.
            _topNavigation.Visibility = ViewStates.Gone;
            _shortDescription.Visibility = ViewStates.Gone;
            _offerDetails.Visibility = ViewStates.Visible;

            // The font colour depends on the partner id, and every other partner gets white text.
            var textColor = LpBackend.Instance.PartnerId == 1579 ? "#745750" : "white";
            // OfferDetails is inserted unescaped inside the font tag, so any markup it contains is
            // rendered.
            var htmlText = "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\"\n   \"http://www.w3.org/TR/html4/strict.dtd\"><html><head></head><body><font color='" + textColor + "'>" + offer.OfferDetails + "</font></body></html>";
            var webView = FindViewById<WebView>(Resource.Id.offer_webview);
            webView.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.SingleColumn);
            webView.Settings.DefaultFontSize = 17;
            webView.HorizontalScrollBarEnabled = false;
            // With a null base URL and a null history URL, the page is built from the string
            // alone.
            webView.LoadDataWithBaseURL(null, htmlText, "text/html", "UTF-8", null);
            webView.SetBackgroundColor(Color.Transparent);
            // Only on API levels 11 to 15 is this view switched to software rendering.
            if ((int)Build.VERSION.SdkInt > 10 && (int)Build.VERSION.SdkInt < 16)
            {
                webView.SetLayerType(LayerType.Software, null);
            }

            // The single Cancel button returns to the short description.
            SetOnlyOneButton(I18N.CANCEL, NavigateToCouponDescription);
        }

        private void NavigateToCouponDescription(object sender, EventArgs args)
        {
            ShowCouponDescription();
        }

        private void ShowCouponDescription()
        {
            // Details plus Redeem is the default pair. Each branch below that sets its own buttons
            // replaces it, so a Present that has details text keeps this pair.
            SetNavigationButtons(I18N.DETAILES, NavigateToOfferDetails, I18N.REDEEM, RedeemPresent);
            _offerDetails.Visibility = ViewStates.Gone;
            _shortDescription.Visibility = ViewStates.Visible;

            // Pay-with-points cards are handled entirely here and return early, before the Coupon
            // cast below.
            if (_card is PayWithPointsCard)
            {
                SetOnlyOneButton(I18N.REDEEM, RedeemPayWithPointsCard);

                FindViewById<TextView>(Resource.Id.Coupon_Short_Text).Text = (_card as PayWithPointsCard).Description;
                FindViewById<TextView>(Resource.Id.Coupon_String_Title).Text = (_card as PayWithPointsCard).ShortTitle;

                // For these cards the points bar is shown even when hide_points_everywhere is on.
                _topNavigation.Visibility = ViewStates.Visible;
                _presentAmount.Visibility = ViewStates.Gone;

                return;
            }

            // Presents show the points bar and the amount row unless points are hidden; every
            // other card hides both here, and later branches may set the amount row again.
            if (_card is Present && !LpBackend.Instance.IsFeatureActive("hide_points_everywhere"))
            {
                _topNavigation.Visibility = ViewStates.Visible;
                _presentAmount.Visibility = ViewStates.Visible;
            }
            else
            {
                _topNavigation.Visibility = ViewStates.Gone;
                _presentAmount.Visibility = ViewStates.Gone;
            }
         
            // A card that is neither pay-with-points nor a Coupon stops here and keeps the default
            // buttons.
            var card = _card as Coupon;
            if (card == null)
                return;
      
            FindViewById<TextView>(Resource.Id.Coupon_Short_Text).Text = card.ShortDescription;
            FindViewById<TextView>(Resource.Id.Coupon_String_Title).Text = card.PreviewText;
            // The Offer checks run in this order: a call button wins over an open-URL button, and
            // an offer with neither gets only a Details button, or SetNavigationButtons with all
            // nulls. For example, an offer with a call button and empty OfferDetails gets one
            // button labelled with the call button's text.
            if (card is Offer && (card as Offer).CallButtonOffer != null)
            {
                _presentAmount.Visibility = ViewStates.Gone;
                if (string.IsNullOrEmpty(card.OfferDetails))
                    SetOnlyOneButton((card as Offer).CallButtonOffer.Text, ProceedWithCallEvent);
                else
                    SetNavigationButtons(I18N.DETAILES, NavigateToOfferDetails, (card as Offer).CallButtonOffer.Text, ProceedWithCallEvent);
            }
            else if (card is Offer && (card as Offer).OpenUrlButtonOffer != null)
            {
                _presentAmount.Visibility = ViewStates.Gone;
                if (string.IsNullOrEmpty(card.OfferDetails))
                    SetOnlyOneButton((card as Offer).OpenUrlButtonOffer.Text, ProceedWithOpenUrlEvent);
                else
                    SetNavigationButtons(I18N.DETAILES, NavigateToOfferDetails, (card as Offer).OpenUrlButtonOffer.Text, ProceedWithOpenUrlEvent);
            }
            else if (card is Offer)
            {
                _presentAmount.Visibility = ViewStates.Gone;
                if (string.IsNullOrEmpty(card.OfferDetails))
                    SetNavigationButtons(null, null, null, null);
                else
                    SetOnlyOneButton(I18N.DETAILES, NavigateToOfferDetails);
            }
            else if (card is Present)
            {
                bool isSavingShown;
                // GetPriceTextToShow also reports through isSavingShown whether the amount row is
                // wanted. The row found next is the same view as _presentAmount, so this replaces
                // the visibility set above.
                FindViewById<TextView>(Resource.Id.ShowCoupon_PresentAmount_Text).Text = (card as Present).GetPriceTextToShow(out isSavingShown);
                FindViewById<RelativeLayout>(Resource.Id.ShowCoupon_PresentAmount).Visibility = isSavingShown ? ViewStates.Visible : ViewStates.Gone;
                // When there is details text, the default Details and Redeem pair set at the top
                // stays.
                if (string.IsNullOrEmpty(card.OfferDetails))
                    SetOnlyOneButton(I18N.REDEEM, RedeemPresent);
            }
            else if (card is PayBySmsCard)
            {
                // Pay-by-SMS cards follow the same pattern as call offers, with the button
                // labelled from PaymentButtonText.
                if (string.IsNullOrEmpty(card.OfferDetails))
                    SetOnlyOneButton((card as PayBySmsCard).PaymentButtonText, ProceedWithPayBySms);
                else
                    SetNavigationButtons(I18N.DETAILES, NavigateToOfferDetails, (card as PayBySmsCard).PaymentButtonText, ProceedWithPayBySms);
            }
        }

        private void RedeemPresent(object sender, EventArgs args)
        {
            LpBackend.Instance.OnClickedGetPresentOnPresentScreen(_card.Id);
        }

        private void RedeemPayWithPointsCard(object sender, EventArgs args)
        {
            LpBackend.Instance.OnClickedToPayWithPoints();
        }

        private void ProceedWithPayBySms(object sender, EventArgs args)
        {
            LpBackend.Instance.OnClickedToPayBySms(_card as PayBySmsCard);
        }

        private void ProceedWithCallEvent(object sender, EventArgs args)
        {
            // Only buttons set up while CallButtonOffer is not null lead here; its ActionText is
            // handed to MakeCall.
            LpBackend.Instance.Frontend.MakeCall((_card as Offer).CallButtonOffer.ActionText);
        }

        private void ProceedWithOpenUrlEvent(object sender, EventArgs args)
        {
            // OpenInFullBrower is passed along with the URL to the backend.
            LpBackend.Instance.OpenUrl((_card as Offer).OpenUrlButtonOffer.ActionText, (_card as Offer).OpenUrlButtonOffer.OpenInFullBrower);
        }

        protected override void OnContentUpdated(Bundle bundle = null)
        {
            // Acts only when the update bundle names this screen's card and the current card's
            // front image reports it has loaded. The card is then fetched again, so the image
            // object drawn is the refreshed one.
            if (_card.FrontsideImage.IsLoaded() && bundle != null && bundle.GetInt("CARD_ID") == _cardId)
            {
                _card = LpBackend.Instance.GetCard(_cardId);
                LoadLPImage(_backgroundImageView, _card.FrontsideImage, ImageTypesToLoad.ImageView);
            }
        }
    }
}
