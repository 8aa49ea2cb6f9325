/*
 * Builds one of two screens from a single layout, chosen by the
 * RESTORE_ACCOUNT_ACTIVITY_IS_TECHSUPPORT extra. In question mode it looks up a personal-info
 * question by id and inflates a text_cell row as the answer field. It then sends the answer, or a
 * forget click, to the backend. In support mode it hides the answer area and the forget button and
 * turns the remaining button into a call to technical support. The answer field's keyboard and
 * starting text follow the question type.
 */
using System;
using System.Linq;
using Android.Accounts;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary.Utils.i18n;
using Fragment = Android.Support.V4.App.Fragment;

namespace Frontend.Activities
{
	[Activity(Theme = "@style/Theme.LP", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class RestoreAccountActivity : BaseActivity
	{
		/// <summary>
		/// Read from the intent only in question mode and passed to the backend with each forget
		/// click.
		/// </summary>
		private bool _notRememeberButtonShowsTechsupportScreen;
		private bool _isTechsupportScreen;
		private Question _question;
		/// <summary>
		/// Wraps the answer EditText together with the question's type and id; it is built in
		/// MakeRestoreAccountScreen and passed along with each continue click.
		/// </summary>
		private Frontend.Helpers.QuestionProxy _questionProxy;

		private string _text;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);		
			SyvoTia.Context = this;

			_isTechsupportScreen = Intent.GetBooleanExtra("RESTORE_ACCOUNT_ACTIVITY_IS_TECHSUPPORT", false);
			SetContentView(Resource.Layout.restore_account_activity);
			if (!_isTechsupportScreen)
			{				
				_notRememeberButtonShowsTechsupportScreen = Intent.GetBooleanExtra("RESTORE_ACCOUNT_ACTIVITY_NOT_REMEMBER_BUTTON_OPTION", false);
				_text = Intent.GetStringExtra("RESTORE_ACCOUNT_ACTIVITY_TEXT");			

				int questionId = Intent.GetIntExtra("RESTORE_ACCOUNT_ACTIVITY_QUESTION_ID", -1);
				// An absent extra gives id -1. The screen code below reads _question.Type and
				// _question.Id, so a question must exist for the given id.
				_question = Question.GetQuestion(questionId, LpBackend.Instance.PersonalInfoQuestions);

				MakeRestoreAccountScreen();
				// Returning here keeps the support-screen setup from running on the question
				// screen.
				return;
			}
			_text = Intent.GetStringExtra("RESTORE_ACCOUNT_ACTIVITY_TEXT");
			MakeRestoreAccountTechsupportScreen();
		}

		private void MakeRestoreAccountScreen()
		{
			// This must run before the proxy is built, because the proxy takes the EditText inside
			// the inflated row, and it needs _question to be set already.
			var answerView = CreateAnswerEditText();
            
			_questionProxy = new Frontend.Helpers.QuestionProxy(answerView.FindViewById<EditText>(Resource.Id.text_cell__edit_text_edit_text), _question.Type, _question.Id);

			FindViewById<TextView>(Resource.Id.restore_account_activity__personal_info_header).Text = _text;
			FindViewById<LinearLayout>(Resource.Id.restore_account_activity__personal_info_content).AddView(answerView);

			FindViewById<Button>(Resource.Id.restore_account_activity__not_remember_button).Text = I18N.NOT_REMEMBER.ToLower();
			FindViewById<Button>(Resource.Id.restore_account_activity__not_remember_button).Click += (sender, args) =>
			{				
				LpBackend.Instance.OnClickedForgetButtonOnRestorePointsScreen(_question, _notRememeberButtonShowsTechsupportScreen);
			};

			FindViewById<Button>(Resource.Id.restore_account_activity__ok_button).Text = I18N.CONTINUE;
			FindViewById<Button>(Resource.Id.restore_account_activity__ok_button).Click += (sender, args) =>
				{				
					// The answer text is read when the button is clicked, not when the screen is
					// built.
					LpBackend.Instance.OnClickedContinueButtonOnRestorePointsScreen(_questionProxy, _question,
                        answerView.FindViewById<EditText>(Resource.Id.text_cell__edit_text_edit_text).Text);
				};
		}

		private void MakeRestoreAccountTechsupportScreen()
		{
			FindViewById<TextView>(Resource.Id.restore_account_activity__personal_info_header).Text = _text;

			FindViewById<LinearLayout>(Resource.Id.restore_account_activity__personal_info_content).Visibility = ViewStates.Gone;			
			FindViewById<Button>(Resource.Id.restore_account_activity__not_remember_button).Visibility = ViewStates.Gone;

			FindViewById<Button>(Resource.Id.restore_account_activity__ok_button).Text = I18N.CALL_TO_TECHSUPPORT;
			// On the support screen the OK button only places the support call; it has no continue
			// handler.
			FindViewById<Button>(Resource.Id.restore_account_activity__ok_button).Click += (sender, args) =>
				{				
					LpBackend.Instance.MakeCallToTechsupport();
				};
		}

		private View CreateAnswerEditText()
		{
			var inflater = (LayoutInflater) GetSystemService(Context.LayoutInflaterService);
            // The row is inflated with no parent and is attached only when
            // MakeRestoreAccountScreen adds it to the content layout.
            var answerView = inflater.Inflate(Resource.Layout.text_cell, null);

			answerView.FindViewById<TextView>(Resource.Id.text_cell__label_textView).Visibility = ViewStates.Gone; //We show don't show label in restore form
			answerView.FindViewById<Spinner>(Resource.Id.text_cell__label_spinner).Visibility = ViewStates.Gone;
			answerView.FindViewById<CheckBox>(Resource.Id.launch_coupon_checkbox).Visibility = ViewStates.Gone;

			var answerEditText = answerView.FindViewById<EditText>(Resource.Id.text_cell__edit_text_edit_text);
			answerEditText.SetBackgroundResource(Resource.Drawable.apptheme_edit_text_holo_dark);
			answerEditText.TextChanged += (sender, args) =>
			{ //Removes red border on correcting an edit text                
			    answerEditText.SetBackgroundResource(Resource.Drawable.apptheme_edit_text_holo_dark);
			};
			answerEditText.Visibility = ViewStates.Visible;

			// Email questions get an email keyboard and, when the device has an account whose name
			// contains '@', that name as a starting value. Phone questions start with the
			// backend's PhonePrefix and get a phone keyboard. Other types keep the plain field.
			if (_question.Type == QuestionType.EditEmail)
			{
				answerEditText.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;

				var defaultUserEmail = GetDefaultUsersEmail();
				if (defaultUserEmail != null)
				{
					answerEditText.Text = defaultUserEmail;
				}
			}
			else if (_question.Type == QuestionType.EditPhone)
			{
				answerEditText.Text = LpBackend.Instance.PhonePrefix;
				answerEditText.InputType = InputTypes.ClassPhone;
			}

			// Copies the content layout's width setting into the field's existing LayoutParameters
			// object, so the field must already have that object from inflation.
			answerEditText.LayoutParameters.Width = FindViewById<LinearLayout>(Resource.Id.restore_account_activity__personal_info_content).LayoutParameters.Width;

			return answerView;
		}

		private string GetDefaultUsersEmail()
		{
			// Accounts of every type are listed. The first name containing '@' is returned, and
			// null when no name contains one.
			Account[] accounts = AccountManager.Get(this).GetAccounts();
			return accounts.Where(account => account.Name.Contains("@")).Select(account => account.Name).FirstOrDefault();
		}
	}
}
