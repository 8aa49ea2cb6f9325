/*
 * Lists the cart's items with count and price through an adapter whose GetLatestDataFromBackend
 * takes the backend's current cart items. The list is redrawn on every start and on every content
 * update. A tap on a row opens that item's screen, and the single button creates the
 * choose-delivery message.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary.Utils.i18n;
using Frontend.Activities.Delivery.Helper;

namespace Frontend.Activities.Delivery {
    /// <summary>
    /// The items in the cart with their counts and prices. A row opens the item, where its count
    /// is changed; the button goes on to the choice of delivery or pick-up.
    /// </summary>
    [Activity(Theme = "@style/Theme.LP",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class CartActivity : BaseActivity {

        private CartItemsAdapter _adapter;

        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.DeliveryCart);

            var listView = FindViewById<ListView>(Resource.Id.cartList);
            // ProceedWithElement looks each row view up in the view holder by id, so every id it
            // uses must be listed here.
            var viewIds = new List<int> {
                Resource.Id.cartItemTitle,
                Resource.Id.cartItemCount,
                Resource.Id.cartItemPrice
            };
            _adapter = new CartItemsAdapter(this, viewIds, Resource.Layout.DeliveryCartItem);
            listView.Adapter = _adapter;
            // args.Position indexes the adapter's Elements as they stand when the tap happens.
            listView.ItemClick += (sender, args) => LpBackend.Instance.Frontend.ShowDeliveryItemScreen(_adapter.Elements[args.Position]);

            SetOnlyOneButton(I18N.NEXT, (sender, args) => ApplicationMessage.CreateChooseDeliveryFormMessage());
        }

        protected override void OnStart() {
            base.OnStart();
            // Redraws on each return to this screen, since counts are changed on the item screen
            // that a row opens.
            _adapter.NotifyDataSetChanged();
        }

        protected override void OnContentUpdated(Bundle bundle = null) {
            _adapter.NotifyDataSetChanged();
        }

        private class CartItemsAdapter : BaseDeliveryAdapter<MenuCard> {

            public CartItemsAdapter(Android.Content.Context context, List<int> viewIds, int layoutId) : base(context, viewIds, layoutId) { }

            public override long GetItemId(int position) {
                // The menu card's Id serves as the row id.
                return Elements[position].Id;
            }

            public override void GetLatestDataFromBackend(int id) {
                // The id argument is not used: the whole list is replaced by the backend's current
                // cart items.
                Elements = LpBackend.Instance.Menu.GetCartItems();
            }

            /// <summary>
            /// A null title shows as empty text, the count gets an "x" prefix (3 shows "x3"), and
            /// the price is blank when the card hides it or has none.
            /// </summary>
            public override void ProceedWithElement(MenuCard element, NewDeliveryViewHolder viewHolder, int position) {
                ((TextView)viewHolder.Views[Resource.Id.cartItemTitle]).Text = element.PreviewText ?? "";
                ((TextView)viewHolder.Views[Resource.Id.cartItemCount]).Text = "x" + element.OrderCount;
                ((TextView)viewHolder.Views[Resource.Id.cartItemPrice]).Text = element.PriceVisible ? (element.PriceWithCurrency ?? "") : "";
            }
        }
    }
}
