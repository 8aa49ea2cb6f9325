/*
 * First step of phone confirmation. It uses the same layout as the code screen but hides the code
 * field and the continue and support buttons. The header text comes from an intent extra, the
 * phone field is prefilled with the backend's PhonePrefix, and the get-code button forwards the
 * entered number to the backend.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Utils.i18n;

namespace Frontend.Activities.PhoneConfirmation
{
	[Activity(Theme = "@style/Theme.LP", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class PhoneConfirmationEnterPhoneActivity : BaseActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);			
			SyvoTia.Context = this;

			SetContentView(Resource.Layout.phone_confirmation_screen);

			FindViewById<EditText>(Resource.Id.phone_confirmation_screen__code_edittext).Visibility = ViewStates.Gone;
			FindViewById<Button>(Resource.Id.phone_confirmation_screen__continue_button).Visibility = ViewStates.Gone;
			FindViewById<Button>(Resource.Id.phone_confirmation_screen__techsupport_button).Visibility = ViewStates.Gone;

			var phoneEditText = FindViewById<EditText>(Resource.Id.phone_confirmation_screen__phone_edittext);
			var getCodeButton = FindViewById<Button>(Resource.Id.phone_confirmation_screen__get_code_button);

			FindViewById<TextView>(Resource.Id.phone_confirmation_screen__header).Text = Intent.GetStringExtra("PHONE_CONFIRMATION_ENTER_PHONE_ACTIVITY_TEXT");

			phoneEditText.Text = LpBackend.Instance.PhonePrefix;
			phoneEditText.TextChanged += (sender, args) =>
				{
					// Enabled only for 9 to 20 characters, the prefix included: a 10-character
					// entry passes and an 8-character one does not.
					getCodeButton.Enabled = phoneEditText.Text.Length >= 9 && phoneEditText.Text.Length <= 20;
				};
			// The prefix was set before this handler was attached, so no change event has
			// evaluated it. The button starts off even when the prefix alone would pass the length
			// check.
			getCodeButton.Enabled = false;
			
			getCodeButton.Text = I18N.GET_CODE.ToUpper();			
			getCodeButton.Click += (sender, args) =>
				{
					LpBackend.Instance.OnClickedGetCodeButtonOnPhoneConfirmationScreen(phoneEditText.Text);
				};

			FindViewById<TextView>(Resource.Id.phone_confirmation_screen__error_detaling_textview).Text = I18N.YOUR_PHONE_WILL_NOT_BE_PUBLISHED_IT_IS_FREE;

			phoneEditText.RequestFocus();
		}
	}
}
