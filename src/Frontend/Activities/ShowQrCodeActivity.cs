/*
 * Hosts an InviteFriendQrCodeFragment, built from this activity's intent extras, in the fragment
 * container. A single done button finishes the activity.
 */
using Android.Accounts;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Widget;
using BackendLibrary.Utils.i18n;

namespace Frontend.Activities
{
	[Activity(Theme = "@style/Theme.LP", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class ShowQrCodeActivity : BaseActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);			

			SetContentView(Resource.Layout.show_qr_code_activity);

			// A screen recreated from saved state already has its restored fragment.
			if (bundle == null)
			{
				var fragment = Fragments.InviteFriendQrCodeFragment.NewInstance(Intent.Extras);
				var transaction = SupportFragmentManager.BeginTransaction();
				transaction.Add(Resource.Id.show_qr_code_activity__fragment_container, fragment);
				// CommitAllowingStateLoss lets the commit proceed even after state has been saved;
				// the transaction may then be lost if that state is restored.
				transaction.CommitAllowingStateLoss();
			}

			SetNavigationButtons(I18N.DONE, (sender, args) =>
			                     	{
			                     		Finish();
			                     	});
		}
	}
}
