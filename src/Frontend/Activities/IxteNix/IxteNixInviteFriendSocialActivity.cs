using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BackendLibrary.Backend.Utils;
using Frontend.Helpers;

namespace Frontend.Activities.IxteNix
{
    /// <summary>
    /// The invite screen of this partner flavour: the same social buttons, with the card's QR code
    /// shown in place of the promo code button.
    /// </summary>
    [Activity(Theme = "@style/Theme.LP", ScreenOrientation = ScreenOrientation.Portrait)]
    public class IxteNixInviteFriendSocialActivity : InviteFriendActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            FindViewById<Button>(Resource.Id.inviteFriendQrCodeButton).Visibility = ViewStates.Gone;
            var qrImage = FindViewById<ImageView>(Resource.Id.inviteFriendQrImage);
            qrImage.Visibility = ViewStates.Visible;
            LoadImage(qrImage, SyvoTia.ConvertBitMatrixToByteArray(OldQRCodeGenerator.GenerateQrCodeBits(_card.QrCodeLink)), Consts.ImageTypesToLoad.QRcode);
        }
    }
}
