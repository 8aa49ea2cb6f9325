using System.Linq;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Utils.i18n;

namespace Frontend.Activities.Delivery {
    /// <summary>
    /// Base of the delivery screens. Their layouts carry the cart bar at the bottom; a tap on it
    /// opens the cart.
    /// </summary>
    public class BaseDelivery : BaseActivity {
        public const string DELIVERY_CATEGORY_ID_TAG = "DELIVERY_CATEGORY_ID";

        private View _cartBar;
        private TextView _cartBarText;

        protected void InitCartBar() {
            _cartBar = FindViewById(Resource.Id.cartBar);
            _cartBarText = FindViewById<TextView>(Resource.Id.cartBarText);
            _cartBar.Click += (sender, args) => LpBackend.Instance.Frontend.ShowDeliveryCartScreen();
            UpdateCartBar();
        }

        /// <summary>
        /// The cart may have changed on a screen opened from this one.
        /// </summary>
        protected override void OnResume() {
            base.OnResume();
            LpBackend.Instance.ShowDeliveryCartIfNeeded();
            UpdateCartBar();
        }

        /// <summary>
        /// Shows how many items the cart holds in all.
        /// </summary>
        protected void UpdateCartBar() {
            _cartBarText.Text = I18N.MENU_ITEM_COUNT_IN_CART + " " + LpBackend.Instance.Menu.GetCartItems().Sum(item => item.OrderCount);
        }

        public void ShowCartBar() {
            _cartBar.Visibility = ViewStates.Visible;
        }

        public void HideCartBar() {
            _cartBar.Visibility = ViewStates.Gone;
        }

        public virtual void ShowDeliveryAddToCartControl() {
        }

        public virtual void ShowDeliveryAddRemoveControl() {
        }
    }
}
