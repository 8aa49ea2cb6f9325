/*
 * Shows an invite-a-friend card and wires its buttons. OnCreate looks the card up by the CARD_ID
 * intent extra and fills in the text and picture. It then hooks the four social buttons and the
 * promo code button to backend calls. Image updates posted later through BaseActivity's handler
 * reach OnContentUpdated, which redraws the picture only when the update names this card.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.SocialNetworks;
using BackendLibrary.Utils.i18n;
using Frontend.Helpers;

namespace Frontend.Activities
{
    /// <summary>
    /// The invite-a-friend card: a social network button goes to the backend, which logs in or
    /// posts; the promo code button shows the card's QR code.
    /// </summary>
    [Activity(Theme = "@style/Theme.LP", ScreenOrientation = ScreenOrientation.Portrait)]
    public class InviteFriendActivity : BaseActivity
    {
        /// <summary>
        /// Protected so the partner subclass can read the card once base.OnCreate has set it.
        /// </summary>
        protected InviteFriendCard _card;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.InviteFriend);

            // GetIntExtra gives -1 when the intent carries no CARD_ID.
            _card = LpBackend.Instance.GetCard(Intent.GetIntExtra("CARD_ID", -1)) as InviteFriendCard;
            FindViewById<TextView>(Resource.Id.inviteFriendText).Text = _card.PreviewText;
            LoadLPImage(FindViewById<ImageView>(Resource.Id.inviteFriendImage), _card.FrontsideImage, Consts.ImageTypesToLoad.ImageView);

            SetSocialButton(Resource.Id.inviteFriendFacebookButton, SocialAccount.SocialNetworkType.Facebook);
            SetSocialButton(Resource.Id.inviteFriendVkontakteButton, SocialAccount.SocialNetworkType.Vkontakte);
            SetSocialButton(Resource.Id.inviteFriendTwitterButton, SocialAccount.SocialNetworkType.Twitter);
            SetSocialButton(Resource.Id.inviteFriendOdnoklassnikiButton, SocialAccount.SocialNetworkType.Odnoklassniki);

            var qrCodeButton = FindViewById<Button>(Resource.Id.inviteFriendQrCodeButton);
            qrCodeButton.Text = I18N.INVITE_FRIEND_QRCODE_PROMOCODE;
            qrCodeButton.Click += (sender, args) => LpBackend.Instance.Frontend.ShowInviteFriendQRCodeScreen(_card);
        }

        protected override void OnContentUpdated(Bundle bundle = null)
        {
            // Updates without a bundle, or for another id, leave the picture as it is. A matching
            // update looks the card up again by id rather than reading it from _card.
            if (bundle != null && bundle.GetInt("CARD_ID") == _card.Id)
            {
                LoadLPImage(FindViewById<ImageView>(Resource.Id.inviteFriendImage), LpBackend.Instance.GetCard(_card.Id).FrontsideImage, Consts.ImageTypesToLoad.ImageView);
            }
        }

        private void SetSocialButton(int buttonId, SocialAccount.SocialNetworkType type)
        {
            // The handler reads _card.Id when the button is clicked, not when it is wired.
            FindViewById<Button>(buttonId).Click += (sender, args) => LpBackend.Instance.OnClickedSocialNetworkButtonOnInviteFriendScreen(type, _card.Id);
        }
    }
}
