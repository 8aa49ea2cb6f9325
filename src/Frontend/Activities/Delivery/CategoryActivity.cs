/*
 * Shows the menu items of one delivery category in a grid. OnCreate reads the category id from the
 * launching intent and builds the adapter, which loads that category's items from LpBackend right
 * away. The title and header also come from that category. A tap sends the chosen item's id back
 * to the backend. OnStart and OnContentUpdated call the adapter's NotifyDataSetChanged, which
 * first re-reads the items from the backend and then redraws. The nested adapter binds each
 * MenuCard to six views that are looked up once per row.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards;
using Frontend.Activities.Delivery.Helper;

namespace Frontend.Activities.Delivery {
    [Activity(Theme = "@style/Theme.LP",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
         LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    public class CategoryActivity : BaseDelivery {

        private GridView _gridView;
        private CategoryItemsAdapter _adapter;
        private TextView _categoryTitle;
        private TextView _categoryHeader;

        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.MenuCategory);
            // -1 is used when the intent carries no category id, and that value is passed on
            // unchanged to both the adapter and GetMenuCategory.
            var categoryId = Intent.GetIntExtra(BaseDelivery.DELIVERY_CATEGORY_ID_TAG,-1);

            _gridView = FindViewById<GridView>(Resource.Id.menuCategoryGridView);
            // These ids are the only views the base adapter finds and stores in each row's holder,
            // so ProceedWithElement can index only these keys.
            List<int> viewIds = new List<int>() {
                Resource.Id.imgView,
                Resource.Id.mainPreviewText,
                Resource.Id.orderCounter,
                Resource.Id.priceTextView,
                Resource.Id.priceBack,
                Resource.Id.priceInfoDelivery
            };
            // The constructor already fills Elements from GetMenuCategory(categoryId).MenuItems,
            // so the grid has data before the first draw.
            _adapter = new CategoryItemsAdapter(this, viewIds, Resource.Layout.MenuCategoryItem, categoryId);
            _gridView.Adapter = _adapter;
            _categoryTitle = FindViewById<TextView>(Resource.Id.categoryTitle);
            _categoryTitle.Text = LpBackend.Instance.GetMenuCategory(categoryId).Name;
            _categoryHeader = FindViewById<TextView>(Resource.Id.categoryHeader);
            _categoryHeader.Text = LpBackend.Instance.GetMenuCategory(categoryId).Description;

            // The position indexes the list from the adapter's last refresh, which is the same
            // list the grid is drawing.
            _gridView.ItemClick += (sender, args) => {
                LpBackend.Instance.OnClickedMenuItemOnDeliveryCategoryScreen(_adapter.Elements[args.Position].Id);
            };

            InitCartBar();
            LpBackend.Instance.ShowDeliveryCartIfNeeded();
        }

        protected override void OnStart() {
            base.OnStart();
            // NotifyDataSetChanged is overridden to fetch fresh items from the backend first, so
            // returning to the screen shows current order counts.
            _adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Refreshes the grid and the cart bar together, so the per-item counters and the cart
        /// totals stay in step.
        /// </summary>
        protected override void OnContentUpdated(Bundle param) {
            _adapter.NotifyDataSetChanged();
            UpdateCartBar();
        }


        private class CategoryItemsAdapter : BaseDeliveryAdapter<MenuCard> {

            public CategoryItemsAdapter(Android.Content.Context context, List<int> viewIds, int layoutId, int categoryId) 
                : base(context, viewIds, layoutId, categoryId) {}

            /// <summary>
            /// MenuCard ids act as row ids, which matches the base adapter reporting HasStableIds
            /// as true.
            /// </summary>
            public override long GetItemId(int position) {
                return Elements[position].Id;
            }


            /// <summary>
            /// The id is the category id given at construction; the whole item list is replaced,
            /// not merged.
            /// </summary>
            public override void GetLatestDataFromBackend(int id) {
                Elements = LpBackend.Instance.GetMenuCategory(id).MenuItems;
            }

            public override void ProceedWithElement(MenuCard element, NewDeliveryViewHolder viewHolder, int position) {
                var imageView = (ImageView)viewHolder.Views[Resource.Id.imgView];
                var previewTextView = (TextView)viewHolder.Views[Resource.Id.mainPreviewText];
                var orderCounter = (TextView)viewHolder.Views[Resource.Id.orderCounter];
                var priceView = (TextView)viewHolder.Views[Resource.Id.priceTextView];
                var discountBackView = (ImageView)viewHolder.Views[Resource.Id.priceBack];
                var priceInfoDelivery = (ViewGroup)viewHolder.Views[Resource.Id.priceInfoDelivery];
                // Grey placeholder until the image has loaded, so a recycled row never shows
                // another dish's picture. Shown again first, since a row whose image failed to
                // decode hid it.
                imageView.Visibility = ViewStates.Visible;
                // The bitmap is cached under the item's id and version, so a new image version is
                // decoded again rather than served from the cache.
                if (element.PreviewImage.IsLoaded() && element.PreviewImage.image != null) {
                    LoadBitmap(element.Id, element.Version, imageView, element.PreviewImage.image);
                } else {
                    imageView.SetImageDrawable(new Android.Graphics.Drawables.ColorDrawable(new Android.Graphics.Color(128, 128, 128)));
                }

                // A null text becomes empty so that a recycled row does not keep the previous
                // item's text.
                previewTextView.Text = element.PreviewText ?? "";
                priceView.Text = element.PriceWithCurrency ?? "";
                // Reset first because rows are reused; the discount background is turned back on
                // further down only when needed.
                discountBackView.Visibility = ViewStates.Gone;

                priceInfoDelivery.Visibility = element.PriceVisible ? ViewStates.Visible : ViewStates.Gone;
                priceView.Visibility = element.PriceVisible ? ViewStates.Visible : ViewStates.Gone;

                // When a price is shown, its text is replaced by GetPriceTextToShow, and the
                // discount background appears only when that call reports more than one price.
                // Otherwise the price info group ends up Invisible, so it keeps its space while
                // the price text itself is Gone.
                if (element.PriceVisible) {
                    bool moreThanOnePrice;
                    priceView.Text = element.GetPriceTextToShow(out moreThanOnePrice);
                    priceInfoDelivery.Visibility = ViewStates.Visible;
                    discountBackView.Visibility = moreThanOnePrice ? ViewStates.Visible : ViewStates.Gone;
                } else {
                    priceInfoDelivery.Visibility = ViewStates.Invisible;
                }
                // The counter shows a number only when the "delivery" feature is active and the
                // count is nonzero. For example, an OrderCount of 3 shows "3". Invisible keeps the
                // counter's space in the layout.
                if (LpBackend.Instance.IsFeatureActive("delivery")) {
                    if (element.OrderCount != 0) {
                        orderCounter.Text = "" + element.OrderCount;
                        orderCounter.Visibility = ViewStates.Visible;
                    } else {
                        orderCounter.Visibility = ViewStates.Invisible;
                    }
                } else {
                    orderCounter.Visibility = ViewStates.Invisible;
                }
            }

        }
    }
}
