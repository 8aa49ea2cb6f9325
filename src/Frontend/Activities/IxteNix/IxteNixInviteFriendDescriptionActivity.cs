/*
 * Shows what this partner's invite-a-friend card offers. The card found by the CARD_ID extra
 * supplies the text and picture. The single bottom button carries the card and its QR link on to
 * the social screen. As on the invite screen, image updates for this card id redraw the picture.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Utils.i18n;
using Frontend.Helpers;

namespace Frontend.Activities.IxteNix
{
    /// <summary>
    /// What the invite-a-friend card of this partner flavour offers; "next" goes on to its social
    /// screen.
    /// </summary>
    [Activity(Theme = "@style/Theme.LP", ScreenOrientation = ScreenOrientation.Portrait)]
    public class IxteNixInviteFriendDescriptionActivity : BaseActivity
    {
        /// <summary>
        /// Only the id is kept. OnContentUpdated compares it with the id in each image update and
        /// looks the card up afresh.
        /// </summary>
        private int _cardId;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.IxteNixInviteFriendDescription);

            _cardId = Intent.GetIntExtra("CARD_ID", -1);
            var card = LpBackend.Instance.GetCard(_cardId) as InviteFriendCard;
            FindViewById<TextView>(Resource.Id.ixteNixDescriptionText).Text = card.PreviewText;
            LoadLPImage(FindViewById<ImageView>(Resource.Id.ixteNixDescriptionImage), card.FrontsideImage, Consts.ImageTypesToLoad.ImageView);

            SetOnlyOneButton(I18N.NEXT, (sender, args) => LpBackend.Instance.Frontend.ShowIxteNixInviteFriendSocialScreen(card, card.QrCodeLink));
        }

        protected override void OnContentUpdated(Bundle bundle = null)
        {
            if (bundle != null && bundle.GetInt("CARD_ID") == _cardId)
            {
                LoadLPImage(FindViewById<ImageView>(Resource.Id.ixteNixDescriptionImage), LpBackend.Instance.GetCard(_cardId).FrontsideImage, Consts.ImageTypesToLoad.ImageView);
            }
        }
    }
}
