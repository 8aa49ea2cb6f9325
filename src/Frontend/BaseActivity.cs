/*
 * Common base for the app's screens. Each instance creates a Handler bound to HandleMessage and,
 * on create and on resume, registers itself as SyvoTia's Context and ActiveActivity. Other code
 * posts messages to that Handler with a MessageType code in Arg1 and a value in Arg2 or Data.
 * HandleMessage turns these into calls to the overridable OnProgressBarUpdated and
 * OnContentUpdated, or into dialogs. Subclasses also get the bottom button bars, whose click
 * handlers are swapped rather than stacked, and helpers that draw raw image bytes or loaded
 * LPImages.
 */
using System;
using Android.App;
using Android.Gms.Common;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using Frontend.Helpers;

namespace Frontend
{
    /// <summary>
    /// Base of every screen but the launcher. It keeps SyvoTia pointed at the current screen and
    /// runs the UI updates SyvoTia posts to its Handler (Arg1 is a MessageType code).
    /// </summary>
    public class BaseActivity : FragmentActivity
    {
        /// <summary>
        /// Names for the Consts codes carried in Arg1. They are case labels in HandleMessage, so
        /// all twelve values must differ or the switch will not compile.
        /// </summary>
        public class MessageType
        {
            public const int UpdateLoadingScreenProgressBar = Consts.UpdateProgressBar;
            public const int HandleEventsOnScreen = Consts.UpdateScreen;
            public const int UpdateCardPreviewImage = Consts.UpdatePreviewImage;
            public const int OnCardImageLoaded = Consts.UpdateCouponScreen;
            public const int ShowMessageDialogFragment = Consts.DelayedMessageDialogFragment;
            public const int UpdateCategoryPreviewImage = Consts.UpdateCategoryPreviewImage;
            public const int UpdateMenuItemPreviewImage = Consts.UpdateItemPreviewImage;
            public const int UpdateMenuItemBigImage = Consts.UpdateItemImage;
            public const int UpdateCartListOnDeliveryCartScreen = Consts.UpdateDeliveryCartScreen;
            public const int ShowProgressDialog = Consts.ShowProgressCircle;
            public const int HideProgressDialog = Consts.RemoveProgressCircle;
            public const int ShowUserRecoverableGpsErrorDialog = Consts.GooglePlayUserRecoverableError;
        }

        /// <summary>
        /// The one progress dialog this screen has up, or null.
        /// </summary>
        private Dialog _progressDialog;
        /// <summary>
        /// The handlers now on each bar button, kept so SetButton can remove them before adding new
        /// ones.
        /// </summary>
        private EventHandler _leftClick;
        private EventHandler _rightClick;
        private EventHandler _singleClick;

        /// <summary>
        /// Created in OnCreate, so it is null until then.
        /// </summary>
        public Handler Handler { get; private set; }

        public bool PreventQuitingOnMinimazeDailogIsShowingNow { get; set; }

        /// <summary>
        /// The name StartActivity compares SyvoTia.ActiveActivity with.
        /// </summary>
        private string ActivityName
        {
            // For MainScreenActivity in Frontend.Activities this gives
            // "frontend.activities.MainScreenActivity"; only the namespace part is lowercased.
            get { return GetType().Namespace.ToLower() + "." + GetType().Name; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Handler = new Handler(HandleMessage);
            // Set again in OnResume, so returning to an older screen makes it current again.
            SyvoTia.Context = this;
            SyvoTia.ActiveActivity = ActivityName;
        }

        protected override void OnResume()
        {
            base.OnResume();
            SyvoTia.Context = this;
            SyvoTia.ActiveActivity = ActivityName;
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Each pause records, in milliseconds, when a screen was left.
            SyvoTia.ActivityLeftTimestamp = EngineUtils.CurrentTimestampMilis;
        }

        /// <summary>
        /// When no other screen of the app has come up meanwhile, the app has gone to the
        /// background and ActiveActivity becomes null.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();
            if (SyvoTia.ActiveActivity == ActivityName)
            {
                SyvoTia.ActiveActivity = null;
            }
        }

        public override void OnBackPressed()
        {
            // A screen started with this extra set to true exits the whole app on back. The return
            // skips the default back handling.
            if (Intent.GetBooleanExtra("EXIT_APP_ON_CLOSING_ACTIVITY", false))
            {
                SyvoTia.Exit();
                return;
            }
            base.OnBackPressed();
        }

        private void HandleMessage(Message msg)
        {
            // Arg1 codes not listed here are ignored.
            switch (msg.Arg1)
            {
                case MessageType.UpdateLoadingScreenProgressBar:
                    // Arg2 carries the progress value.
                    OnProgressBarUpdated(msg.Arg2);
                    break;
                case MessageType.HandleEventsOnScreen:
                case MessageType.UpdateCartListOnDeliveryCartScreen:
                    // These updates bring no bundle, so OnContentUpdated gets null.
                    OnContentUpdated();
                    break;
                case MessageType.UpdateCardPreviewImage:
                case MessageType.OnCardImageLoaded:
                case MessageType.UpdateCategoryPreviewImage:
                case MessageType.UpdateMenuItemPreviewImage:
                case MessageType.UpdateMenuItemBigImage:
                    var bundle = new Bundle();
                    // Arg2 is packed under CARD_ID whatever kind of item it names, so a screen can
                    // match only on the number.
                    bundle.PutInt("CARD_ID", msg.Arg2);
                    OnContentUpdated(bundle);
                    break;
                case MessageType.ShowMessageDialogFragment:
                    SyvoTia.ShowMessageDialogFragment(msg.Data.GetInt("DIALOG_FRAGMENT_DIALOG_ID"), msg.Data.GetLong("DIALOG_FRAGMENT_DIALOG_MESSAGE_ID"));
                    break;
                case MessageType.ShowProgressDialog:
                    // Any dialog still up is dismissed first. Without this the field would be
                    // overwritten and the old dialog could no longer be dismissed.
                    HideProgressDialog();
                    _progressDialog = new AlertDialog.Builder(this).SetMessage(msg.Data.GetString("PROGRESS_DIALOG_TEXT")).Create();
                    _progressDialog.Show();
                    break;
                case MessageType.HideProgressDialog:
                    HideProgressDialog();
                    break;
                case MessageType.ShowUserRecoverableGpsErrorDialog:
                    // Arg2 is the Google Play services error code, and 0 is passed as the request
                    // code.
                    GooglePlayServicesUtil.GetErrorDialog(msg.Arg2, this, 0).Show();
                    break;
            }
        }

        private void HideProgressDialog()
        {
            // Does nothing when no dialog is up. Clearing the field makes a second call do nothing
            // too.
            if (_progressDialog != null)
            {
                _progressDialog.Dismiss();
                _progressDialog = null;
            }
        }

        /// <summary>
        /// Empty by default; a screen that shows loading progress overrides it.
        /// </summary>
        protected virtual void OnProgressBarUpdated(int progressValue)
        {
        }

        /// <summary>
        /// Image updates carry the id of the card, category or menu item under "CARD_ID"; other
        /// updates come with no bundle.
        /// </summary>
        protected virtual void OnContentUpdated(Bundle bundle = null)
        {
        }

        /// <summary>
        /// The bar with two buttons; a null text hides its button, and all null hides the bar.
        /// </summary>
        public void SetNavigationButtons(string leftText, EventHandler leftClick, string rightText = null, EventHandler rightClick = null)
        {
            // The two bars are exclusive, so the single-button bar is hidden first.
            ShowBar(Resource.Id.singleButtonContainer, false);
            ShowBar(Resource.Id.navigationButtonsContainer, leftText != null || rightText != null);
            SetButton(Resource.Id.navigationLeftButton, leftText, ref _leftClick, leftClick);
            SetButton(Resource.Id.navigationRightButton, rightText, ref _rightClick, rightClick);
        }

        public void SetOnlyOneButton(string text, EventHandler click)
        {
            ShowBar(Resource.Id.navigationButtonsContainer, false);
            ShowBar(Resource.Id.singleButtonContainer, true);
            SetButton(Resource.Id.singleButton, text, ref _singleClick, click);
        }

        private void ShowBar(int id, bool show)
        {
            // Layouts without this bar return null here and are left alone.
            var bar = FindViewById(id);
            if (bar != null)
            {
                bar.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        /// <summary>
        /// The handler given before is taken off, so a button never runs an old action.
        /// </summary>
        private void SetButton(int id, string text, ref EventHandler currentClick, EventHandler click)
        {
            var button = FindViewById<Button>(id);
            if (button == null)
            {
                // With no such button, the stored handler is kept unchanged.
                return;
            }
            button.Visibility = text != null ? ViewStates.Visible : ViewStates.Gone;
            button.Text = text;
            // Removing the old handler and adding the new one through the ref field keeps at most
            // one handler from this method on the button. A null click leaves the button with none
            // from here.
            if (currentClick != null)
            {
                button.Click -= currentClick;
            }
            currentClick = click;
            if (click != null)
            {
                button.Click += click;
            }
        }

        /// <summary>
        /// Shows PNG bytes such as those made by SyvoTia.ConvertBitMatrixToByteArray.
        /// </summary>
        public void LoadImage(ImageView view, byte[] bytes, Consts.ImageTypesToLoad type)
        {
            // DecodeByteArray returns null for bytes it cannot decode, and the view is then left
            // as it was.
            var bitmap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
            if (bitmap == null)
            {
                return;
            }
            // Only BackgroundImage sets the bitmap as the view's background. Every other type,
            // QRcode among them, sets it as the image.
            if (type == Consts.ImageTypesToLoad.BackgroundImage)
            {
                view.SetBackgroundDrawable(new BitmapDrawable(bitmap));
            }
            else
            {
                view.SetImageBitmap(bitmap);
            }
        }

        public void LoadLPImage(View view, LPImage image, Consts.ImageTypesToLoad type)
        {
            // A null or not yet loaded image draws nothing. The screens' OnContentUpdated calls
            // this again when an image update for their id arrives.
            if (image != null && image.IsLoaded())
            {
                SyvoTia.LoadImageWithMemCheck(view, image, type == Consts.ImageTypesToLoad.BackgroundImage);
            }
        }

        /// <summary>
        /// Removes the push notification once the app is opened.
        /// </summary>
        public void CancellUnwatchedNotifications()
        {
            ((NotificationManager)GetSystemService(NotificationService)).CancelAll();
        }
    }
}
