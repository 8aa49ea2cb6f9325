/*
 * Shows a title, a main text and a QR code image, all taken from the Arguments bundle the caller
 * supplies, in the validation screen layout.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Frontend.Activities;
using Frontend.Helpers;
namespace Frontend.Fragments
{
    public class InviteFriendQrCodeFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Kept public and parameterless because the framework recreates fragments through this
        /// constructor and then restores the saved Arguments.
        /// </summary>
        public InviteFriendQrCodeFragment()
        {

        }

        public static InviteFriendQrCodeFragment NewInstance(Bundle dataBundle)
        {
            return new InviteFriendQrCodeFragment {Arguments = dataBundle};
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View rootView = inflater.Inflate(Resource.Layout.ValidationScreen, container, false);

            rootView.FindViewById<TextView>(Resource.Id.validationScreenHeaderText).Text = Arguments.GetString("VALIDATION_SCREEN_TITLE_TEXT");
            rootView.FindViewById<TextView>(Resource.Id.validationScreenMainText).Text = Arguments.GetString("VALIDATION_SCREEN_MAIN_TEXT");
            (Activity as BaseActivity).LoadImage(rootView.FindViewById<ImageView>(Resource.Id.qrImageView), Arguments.GetByteArray("QR_CODE"), Consts.ImageTypesToLoad.QRcode);
            return rootView;
        }
    }
}
