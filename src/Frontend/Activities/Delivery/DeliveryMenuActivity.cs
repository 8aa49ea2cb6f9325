/*
 * Shows the delivery menu's categories in a grid, with the menu header and screen text above it.
 * The adapter reads LpBackend.Instance.Menu.Categories when it is built and again on each refresh
 * in OnStart and OnContentUpdated. Tapping a category passes its id to the backend. After the cart
 * bar is set up, the backend is told that the delivery main screen has opened.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using Frontend.Activities.Delivery.Helper;

namespace Frontend.Activities.Delivery {
    [Activity(Theme = "@style/Theme.LP",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class DeliveryMenuActivity : BaseDelivery {

        private GridView _gridView;
        private CategoriesAdapter _adapter;
        private TextView _menuTitle;
        private TextView _menuHeader;

        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.DeliveryMenu);

            _gridView = FindViewById<GridView>(Resource.Id.menuGridView);
            var viewIds = new List<int> {
                Resource.Id.imgView,
                Resource.Id.textStyleBottom
            };
            // No pack id is passed, so the base adapter uses -1, which GetLatestDataFromBackend
            // here ignores.
            _adapter = new CategoriesAdapter(this, viewIds, Resource.Layout.MenuCategoriesGridItem);
            _gridView.Adapter = _adapter;

            // Maps the tapped position to the category's id through the adapter's current list.
            _gridView.ItemClick += (sender, args) => {
                LpBackend.Instance.OnClickedCategoryOnDeliveryMenuScreen(_adapter.Elements[args.Position].Id);
            };
            _menuTitle = FindViewById<TextView>(Resource.Id.menuTitle);
            _menuTitle.Text = LpBackend.Instance.Menu.Header;
            _menuHeader = FindViewById<TextView>(Resource.Id.menuHeader);
            _menuHeader.Text = LpBackend.Instance.Menu.MenuScreenText;

            InitCartBar();
            LpBackend.Instance.ShowDeliveryCartIfNeeded();
            // Called last, after the cart bar exists and ShowDeliveryCartIfNeeded has run.
            LpBackend.Instance.OnDeliveryMainScreenOpened();
        }

        protected override void OnStart() {
            base.OnStart();
            _adapter.NotifyDataSetChanged();
        }

        protected override void OnContentUpdated(Bundle param) {
            _adapter.NotifyDataSetChanged();
            UpdateCartBar();
        }

        private class CategoriesAdapter : BaseDeliveryAdapter<MenuCategory>
        {
            public CategoriesAdapter(Android.Content.Context context, List<int> viewsIds, int layoutId) : base(context, viewsIds, layoutId) { }


            public override long GetItemId(int position) {
                return Elements[position].Id;
            }
            /// <summary>
            /// The id argument is unused; the whole category list is always taken from the
            /// backend's current Menu.
            /// </summary>
            public override void GetLatestDataFromBackend(int id) {
                Elements = LpBackend.Instance.Menu.Categories;
            }

            public override void ProceedWithElement(MenuCategory element, NewDeliveryViewHolder viewHolder, int position) {
                var imageView = (ImageView)viewHolder.Views[Resource.Id.imgView];
                var description = (TextView)viewHolder.Views[Resource.Id.textStyleBottom];

                // A grey ColorDrawable stands in when the image is not loaded or has no bytes, so
                // a reused cell does not show another category's picture.
                if (element.Image.IsLoaded() && element.Image.image != null) {
                    LoadBitmap(element.Id, element.Version, imageView, element.Image.image);
                }
                else {
                    imageView.SetImageDrawable(new Android.Graphics.Drawables.ColorDrawable(new Android.Graphics.Color(128, 128, 128)));
                }
                // The image view is made visible again only when the category has a name. With no
                // name, the text is cleared so a reused cell does not keep the old name.
                if (element.Name != null) {
                    description.Text = element.Name;
                    imageView.Visibility = ViewStates.Visible;
                } else
                    description.Text = "";
            }
        }       
    }
    
}
