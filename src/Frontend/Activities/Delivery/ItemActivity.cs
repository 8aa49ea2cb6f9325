/*
 * Detail screen for one delivery menu card: it looks the card up by the id passed in the intent,
 * shows its title, HTML description, big image and price, and lets the user add it to the cart or
 * change its count. Count changes are sent to the backend, which holds the cart; the screen only
 * displays the new number and refreshes the cart bar. When the "delivery" feature is off, both
 * cart controls are hidden. OnContentUpdated re-reads the card and redraws its texts after an
 * update, and OnStart re-shows the stored count each time the screen starts.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Frontend.Helpers;
using static Frontend.Helpers.Consts;
using Java.Net;
using BackendLibrary;
using BackendLibrary.Backend;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Utils.i18n;
using View = Android.Views.View;

namespace Frontend.Activities.Delivery {
    /// <summary>
    /// SingleTop launch mode reuses this instance when it is already on top of the task instead of
    /// stacking a new one.
    /// </summary>
    [Activity(Theme = "@style/Theme.LP", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
    public class ItemActivity : BaseDelivery {
        /// <summary>
        /// The card shown by the screen; it is replaced only in OnContentUpdated, when an update
        /// names this card's id.
        /// </summary>
        private MenuCard _menuItem;
        private ImageView _itemImage;
        private ImageButton _increaseAmount;
        private ImageButton _decreaseAmount;
        private TextView _amount;
        private TextView _itemPrice;
        private LinearLayout _itemsControlContainer;
        private LinearLayout _itemsAddToCartContainer;
        private ViewGroup _itemPriceContainer;
        private ImageView _itemPriceCoin;

        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Delivery_Item);
            // The id comes from the DELIVERY_MENU_ITEM_ID extra, -1 when the extra is missing; the
            // returned card is used throughout the rest of the screen.
            _menuItem = LpBackend.Instance.GetMenuItem(Intent.GetIntExtra("DELIVERY_MENU_ITEM_ID", -1));

            _itemPrice = FindViewById<TextView>(Resource.Id.deliveryItemPriceCurrency);
            _itemPriceCoin = FindViewById<ImageView>(Resource.Id.deliveryItemPriceCoin);
            _itemPriceContainer = FindViewById<ViewGroup>(Resource.Id.deliveryItemPriceContainer);
            _itemsControlContainer = FindViewById<LinearLayout>(Resource.Id.deliveryItemDeliveryControls);
            _itemsAddToCartContainer = FindViewById<LinearLayout>(Resource.Id.deliveryItemDeliveryAddToCartContainer);
            FindViewById<Button>(Resource.Id.deliveryItemAddToCart).Text = I18N.MENU_ITEM_ADD_TO_CART;
            // Passes the whole card to the backend rather than only its id.
            FindViewById<Button>(Resource.Id.deliveryItemAddToCart).Click += (sender, args) => { LpBackend.Instance.OnClickedAddToCartButtonOnMenuItemScreen(_menuItem); };

            _itemImage = FindViewById<ImageView>(Resource.Id.deliveryItemImage);
            FindViewById<TextView>(Resource.Id.deliveryItemTitle).Text = _menuItem.PreviewText;
            LoadHtmlToTextView(_menuItem.Description, FindViewById<TextView>(Resource.Id.deliveryItemDescription));
            FindViewById<TextView>(Resource.Id.deliveryItemCountInCart).Text = I18N.MENU_ITEM_COUNT_IN_CART;

            // Only an already loaded big image is drawn here; otherwise the image view is left
            // empty at this point.
            if (_menuItem.BigImage.IsLoaded()) {
                LoadLPImage(_itemImage, _menuItem.BigImage, ImageTypesToLoad.ImageView);
            }

            _increaseAmount = FindViewById<ImageButton>(Resource.Id.deliveryItemIncrease);
            _increaseAmount.Click += OnIncreaseAmount;
            _decreaseAmount = FindViewById<ImageButton>(Resource.Id.deliveryItemDecrease);
            _decreaseAmount.Click += OnDecreaseAmount;
            _amount = FindViewById<TextView>(Resource.Id.deliveryItemCount);
            _amount.Text = _menuItem.OrderCount.ToString();

            // Runs before the delivery branch below, which, when the feature is active, overwrites
            // the price text with PriceWithCurrency, or with an empty string if that is null.
            UpdatePriceContainer();
            if (LpBackend.Instance.IsFeatureActive("delivery")) {
                // A card already in the cart opens with the count controls, e.g. OrderCount 2
                // shows "2" between the buttons; a count of 0 shows the add-to-cart button
                // instead.
                if (_menuItem.OrderCount > 0) {
                    ShowDeliveryAddRemoveControl();
                } else {
                    ShowDeliveryAddToCartControl();
                }
                _itemPrice.Text = (_menuItem.PriceWithCurrency ?? "");
            } else {
                _itemsControlContainer.Visibility = ViewStates.Gone;
                _itemsAddToCartContainer.Visibility = ViewStates.Gone;
            }
            // A hidden price uses Invisible here, so the text keeps its space in the layout.
            _itemPrice.Visibility = _menuItem.PriceVisible ? ViewStates.Visible : ViewStates.Invisible;
            InitCartBar();
            LpBackend.Instance.ShowDeliveryCartIfNeeded();
        }

        /// <summary>
        /// Wraps the description in an HTML page with black font and renders it through
        /// Html.FromHtml; the text is inserted as is, so its own tags are rendered. Clearing before
        /// appending replaces earlier content, and LinkMovementMethod makes links respond to taps.
        /// </summary>
        private void LoadHtmlToTextView(string text, TextView textView) {
            var htmlCode =
                "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\"\n   \"http://www.w3.org/TR/html4/strict.dtd\">" +
                "<html><head></head><body><font color='#000000'>" + text + "</font></body></html>";
            textView.Text = "";
            textView.Append(Html.FromHtml(htmlCode));

            textView.LinksClickable = true;
            textView.MovementMethod = LinkMovementMethod.Instance;
        }

        protected override void OnStart() {
            base.OnStart();
            // Re-shows the card's count each time the screen starts, e.g. after returning from
            // another screen where the cart changed.
            _amount.Text = _menuItem.OrderCount.ToString();
        }

        /// <summary>
        /// The two overrides swap which of the two containers is visible; the hidden one is set to
        /// Gone, so it takes no space.
        /// </summary>
        public override void ShowDeliveryAddToCartControl() {
            _itemsAddToCartContainer.Visibility = ViewStates.Visible;
            _itemsControlContainer.Visibility = ViewStates.Gone;
        }

        public override void ShowDeliveryAddRemoveControl() {
            _itemsAddToCartContainer.Visibility = ViewStates.Gone;
            _itemsControlContainer.Visibility = ViewStates.Visible;
            _amount.Text = _menuItem.OrderCount.ToString();
        }

        /// <summary>
        /// The new count is derived from the card's current OrderCount, e.g. 2 becomes 3, sent to
        /// the backend, and shown at once without being read back.
        /// </summary>
        private void OnIncreaseAmount(object sender, EventArgs eventArgs) {
            int newOrderCount = _menuItem.OrderCount + 1;
            LpBackend.Instance.ApplyItemCountToCart(_menuItem.Id, newOrderCount);
            _amount.Text = newOrderCount.ToString();
            UpdateCartBar();
        }

        private void OnDecreaseAmount(object sender, EventArgs eventArgs) {
            // A count of 0 returns early, so this button never sends -1 to the cart.
            if (_menuItem.OrderCount == 0) {
                return;
            }
            int newOrderCount = _menuItem.OrderCount - 1;
            LpBackend.Instance.ApplyItemCountToCart(_menuItem.Id, newOrderCount);
            _amount.Text = newOrderCount.ToString();
            UpdateCartBar();
        }

        /// <summary>
        /// GetPriceTextToShow returns the text and sets useCoinsCurrency; null or empty text hides
        /// the container with Invisible, keeping its space, and the coin icon shows only when the
        /// flag is true.
        /// </summary>
        private void UpdatePriceContainer() {
            bool useCoinsCurrency = false;
            string priceValueToShow = _menuItem.GetPriceTextToShow(out useCoinsCurrency);
            if (string.IsNullOrEmpty(priceValueToShow)) {
                _itemPriceContainer.Visibility = ViewStates.Invisible;
            } else {
                _itemPrice.Text = priceValueToShow;
                _itemPriceContainer.Visibility = ViewStates.Visible;
            }
            _itemPriceCoin.Visibility = useCoinsCurrency ? ViewStates.Visible : ViewStates.Gone;
        }

        protected override void OnContentUpdated(Bundle bundle = null) {    
            // The card is re-fetched and its image redrawn only when the current image is loaded
            // and the bundle's CARD_ID equals this card's id; a null bundle keeps the current card
            // instance.
            if (_menuItem.BigImage.IsLoaded()) {
                    if (bundle != null && bundle.GetInt("CARD_ID") == _menuItem.Id) {
                        _menuItem = LpBackend.Instance.GetMenuItem(_menuItem.Id);
                        LoadLPImage(_itemImage, _menuItem.BigImage, ImageTypesToLoad.ImageView);                        
                    }
                }
            // The texts below are refreshed on every update; here a hidden price is set to Gone,
            // so it takes no space.
            UpdateCartBar();
            FindViewById<TextView>(Resource.Id.deliveryItemTitle).Text = _menuItem.PreviewText;
            FindViewById<TextView>(Resource.Id.deliveryItemPriceCurrency).Text = (_menuItem.PriceWithCurrency ?? "");
            FindViewById<TextView>(Resource.Id.deliveryItemPriceCurrency).Visibility = _menuItem.PriceVisible ? ViewStates.Visible : ViewStates.Gone;
            LoadHtmlToTextView(_menuItem.Description, FindViewById<TextView>(Resource.Id.deliveryItemDescription));
            UpdatePriceContainer();
        }
    }
}
