/*
 * Second step of phone confirmation. It reuses the shared phone_confirmation_screen layout, hides
 * the phone-entry parts, and shows a code field, a continue button and a support button. Continue
 * is enabled only while the code is 3 to 6 characters long, and it passes the text to the backend.
 * The support button opens a message through ApplicationMessage. SyvoTia.Context is pointed at
 * this activity when it is created.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary.Utils.i18n;

namespace Frontend.Activities.PhoneConfirmation
{
	[Activity(Theme = "@style/Theme.LP", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class PhoneConfirmationEnterCodeActivity : BaseActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);			
			SyvoTia.Context = this;
			SetContentView(Resource.Layout.phone_confirmation_screen);

			FindViewById<TextView>(Resource.Id.phone_confirmation_screen__error_detaling_textview).Visibility = ViewStates.Gone;
			FindViewById<Button>(Resource.Id.phone_confirmation_screen__get_code_button).Visibility = ViewStates.Gone;
			FindViewById<EditText>(Resource.Id.phone_confirmation_screen__phone_edittext).Visibility = ViewStates.Gone;

			var codeEditText = FindViewById<EditText>(Resource.Id.phone_confirmation_screen__code_edittext);
			var continueButton = FindViewById<Button>(Resource.Id.phone_confirmation_screen__continue_button);
			var techsupportButton = FindViewById<Button>(Resource.Id.phone_confirmation_screen__techsupport_button);

			FindViewById<TextView>(Resource.Id.phone_confirmation_screen__header).Text = I18N.ENTER_CODE_FROM_SMS;
			codeEditText.Hint = I18N.ENTER_CODE_FROM_SMS_WATERMARK;
			codeEditText.TextChanged += (sender, args) =>
				{
					// Only the length is checked, on every change: "12" keeps the button off and
					// "1234" turns it on. The characters themselves are not checked.
					continueButton.Enabled = codeEditText.Text.Length >= 3 && codeEditText.Text.Length <= 6;
				};
			// The field starts empty and no change event has run yet, so the button is switched
			// off explicitly.
			continueButton.Enabled = false;
			
			continueButton.Text = I18N.CONTINUE.ToUpper();			
			continueButton.Click += (sender, args) =>
				{
					LpBackend.Instance.OnClickedContinueButtonOnPhoneConfirmationCodeScreen(codeEditText.Text);
				};


			techsupportButton.Text = I18N.I_DO_NOT_RECEIVED_SMS.ToUpper();			
			techsupportButton.Click += (sender, args) =>
				{
					ApplicationMessage.CreatePhoneConfirmationTechsupportMessage();
				};

			codeEditText.RequestFocus();
		}
	}
}
