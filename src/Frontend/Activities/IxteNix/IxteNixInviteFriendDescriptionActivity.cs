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
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.IxteNixInviteFriendDescription);

            var card = LpBackend.Instance.GetCard(Intent.GetIntExtra("CARD_ID", -1)) as InviteFriendCard;
            FindViewById<TextView>(Resource.Id.ixteNixDescriptionText).Text = card.PreviewText;
            LoadLPImage(FindViewById<ImageView>(Resource.Id.ixteNixDescriptionImage), card.FrontsideImage, Consts.ImageTypesToLoad.ImageView);

            SetOnlyOneButton(I18N.NEXT, (sender, args) => LpBackend.Instance.Frontend.ShowIxteNixInviteFriendSocialScreen(card, card.QrCodeLink));
        }
    }
}
