/*
 * Shows a scrollable form of backend-supplied questions for one of three screens: personal info,
 * delivery checkout, or a form card. OnCreate reads the screen type from the intent and loads that
 * screen's questions, header, button text and EULA settings. It then builds the header and done
 * button and inflates one row per question, prefilling each row from saved state first, then the
 * stored answer. The done button calls the backend with proxies built from the live row views by
 * GetAnswers. Date and time rows use picker dialogs that report back through the listener
 * callbacks, which write into whichever field opened them.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Questions;
using Frontend.Fragments;
using Frontend.Helpers;
using BackendLibrary.Backend.Logger;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Text.Method;
using Java.Util;
using Android.Accounts;
using System.Linq;
using BackendLibrary.QuestionProxy;
using Android.Support.V4.App;
using Java.Text;
using BackendLibrary.Utils.i18n;

namespace Frontend.Activities
{
    /// <summary>
    /// Locked to portrait, and it acts as its own date and time listener so the picker fragments
    /// can hand their result back to it.
    /// </summary>
    [Activity(Theme = "@style/Theme.LP",  ScreenOrientation=ScreenOrientation.Portrait)]
    public class FormActivity : BaseActivity, DatePickerDialog.IOnDateSetListener, TimePickerDialog.IOnTimeSetListener
    {   
		/// <summary>
		/// Tag and saved-state key for the EULA row, so that row can be told apart from question
		/// rows when answers are collected.
		/// </summary>
		const int IdTagForEula = -100;

		/// <summary>
		/// Chosen from the intent extra in OnCreate; the date picker also reads it to pick a
		/// default date.
		/// </summary>
		ApplicationScreenType _applicationScreenType;
		List<Question> _questions;
		String _headerText;
		String _doneButtonText;
		String _eulaText;
		Boolean _needToShowEULA;
		/// <summary>
		/// Set in OnCreate to the backend call for the current screen; it calls GetAnswers only
		/// when the button is clicked, so it sends the rows' values at that moment.
		/// </summary>
		Action _onDoneButtonAction;
		FormCard _formCard;

		LinearLayout _questionsContainer;
        /// <summary>
        /// The date or time field whose picker is open; OnDateSet and OnTimeSet write into it and
        /// then clear it.
        /// </summary>
        TextView _currentDateTimePickerView;
		Button _doneFormButton;
		/// <summary>
		/// Changes only through the EULA checkbox handler; the delivery screen passes it to the
		/// backend on completion.
		/// </summary>
		Boolean _isEulaChecked;

		/// <summary>
		/// Saves each row's current value under its question id as a string key, for example "12"
		/// or "-100" for the EULA row; createQuestionsViews reads these keys back when the activity
		/// is recreated.
		/// </summary>
		protected override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);

			// Every child of the container must carry both id and type tags, because each one is
			// cast without a check.
			for (int childIndex = 0; childIndex < _questionsContainer.ChildCount; childIndex++) {
				var question = (ViewGroup)_questionsContainer.GetChildAt (childIndex);
				int questionId = (int)question.GetTag (Resource.Id.viewTagQuestionId);

				switch ((QuestionType)((int)question.GetTag (Resource.Id.viewTagQuestionType))) {
				case QuestionType.EditPhone:
				case QuestionType.EditEmail:
				case QuestionType.EditNumber:
				case QuestionType.EditText:
				case QuestionType.Date:
				case QuestionType.Password:
				case QuestionType.MutliLineEditText:
				case QuestionType.Time:
					var answerInput = question.FindViewById<EditText> (Resource.Id.answerInput);
					outState.PutString (questionId + "", answerInput.Text);
					break;
				case QuestionType.Toggle:
					var answerToggle = question.FindViewById<CheckBox> (Resource.Id.answerToggle);
					// Stored as the literal "true" or "false", which the restore path compares
					// against "true".
					outState.PutString (questionId + "", answerToggle.Checked ? "true" : "false");
					break;
				// Saves the visible item text, not the answer id, so restoring depends on matching
				// that text.
				case QuestionType.Combobox:
					var answerSpinner = question.FindViewById<Spinner> (Resource.Id.answerSpinner);
					// Nothing is saved when nothing is selected; on restore the row then falls
					// back to the stored answer.
					if (answerSpinner.SelectedItem != null) {
						outState.PutString (questionId + "", answerSpinner.SelectedItem.ToString ());
					}
					break;
				}
			}

		}

        /// <summary>
        /// Order matters: screen variables must be set before SetupUI reads the header and button
        /// text, and SetupUI must find the container before createQuestionsViews adds rows to it.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.FormActivity);

            _applicationScreenType = (ApplicationScreenType)Intent.GetIntExtra("APPLICATION_SCREEN_TYPE", 0);
            // A card is looked up only for positive ids; with 0 or no extra, _formCard stays null.
            var cardId = Intent.GetIntExtra("CARD_ID", 0);
            if (cardId > 0) {
				// The cast assumes the backend returns a FormCard for this id.
				_formCard = (FormCard)LpBackend.Instance.GetCard (cardId);
            }

            switch (_applicationScreenType)
            {
				case ApplicationScreenType.PersonalInfoScreen:
					SetupPersonalInfoScreenVariables();
					_onDoneButtonAction = () => {
						LpBackend.Instance.OnClickedNextButtonOnPersonalInfoScreen(GetAnswers());
					};
                    break;
				case ApplicationScreenType.DeliveryFormScreen:
					SetupDeliveryFormScreenVariables();
					_onDoneButtonAction = () => {
						LpBackend.Instance.OnClickedCompleteCheckoutButtonOnDeliveryFormScreen(
							LpBackend.Instance.DeliveryQuestions, GetAnswers(), _isEulaChecked);
					};
                    break;
				// A form card screen without a card cannot build its questions, so it logs and
				// closes before any UI is set up.
				case ApplicationScreenType.FormCardScreen:
					if (_formCard == null) {
						LpLogger.LOG_W("FormCard is null");
						this.Finish ();
                    return;
						}
					SetupFormCardVariables ();
					_onDoneButtonAction = () => {
						LpBackend.Instance.OnClickedSubmitButtonOnFormCardScreen (_formCard, GetAnswers ());
					};
                    break;
                // Any other screen type, including the default 0 if that is not one of the handled
                // values, closes the activity.
                default:
					LpLogger.LOG_W("Unsupported screen type");
					Finish();
                    return;
            }

            SetupUI();
            // Passes the bundle from OnCreate so rows restore from saved state there;
            // OnRestoreInstanceState is left empty.
            createQuestionsViews (bundle);
        }

		void SetupPersonalInfoScreenVariables() {
			_questions = LpBackend.Instance.PersonalInfoQuestions;
			_headerText = LpBackend.Instance.TextEnterPersonalInfo;
			_doneButtonText = I18N.NEXT;
			_eulaText = LpBackend.Instance.EulaText;
			_needToShowEULA = LpBackend.Instance.NeedToShowEulaText();
		}

		void SetupFormCardVariables() {
			_questions = _formCard.FormQuestions;
			_headerText = _formCard.Header;
			_doneButtonText = _formCard.SubmitButtonText;

			// Form cards never show a EULA row.
			_eulaText = "";
			_needToShowEULA = false;
		}

		void SetupDeliveryFormScreenVariables() {
			_questions = LpBackend.Instance.DeliveryQuestions;
			_headerText = LpBackend.Instance.DeliveryFormText;
			_doneButtonText = I18N.COMPLETE_CHECKOUT;
			_eulaText = LpBackend.Instance.Menu.DeliveryEula;
			_needToShowEULA = LpBackend.Instance.NeedToShowDeliveryEulaText();
		}
            
		/// <summary>
		/// Hides the header when the text is null or empty; replaces the apply button with a single
		/// button whose click runs _onDoneButtonAction.
		/// </summary>
		void SetupUI() {
			if (!String.IsNullOrEmpty (_headerText)) {
				FindViewById<TextView> (Resource.Id.TextHeader).Text = _headerText;
				FindViewById<TextView> (Resource.Id.TextHeader).Visibility = ViewStates.Visible;
			} else {
				FindViewById<TextView> (Resource.Id.TextHeader).Visibility = ViewStates.Gone;
			}

			FindViewById<Button> (Resource.Id.applyFormButton).Visibility = ViewStates.Gone;
			FindViewById<View> (Resource.Id.singleButtonContainer).Visibility = ViewStates.Visible;

			SetOnlyOneButton (_doneButtonText, (a, e) => _onDoneButtonAction());

			FindViewById<View> (Resource.Id.TopShadowLine).SetBackgroundColor (Resources.GetColor (Resource.Color.shadow));

			FindViewById<TextView> (Resource.Id.textView1).SetTextColor (Resources.GetColor (Resource.Color.dark_text));
			FindViewById<TextView> (Resource.Id.TextHeader).SetTextColor (Resources.GetColor (Resource.Color.dark_text));

			_questionsContainer = FindViewById<LinearLayout> (Resource.Id.questionsContainer);
		}

		/// <summary>
		/// Inflates one row layout per question and shows only the input that fits its type: a text
		/// field, checkbox or spinner. For most types a saved bundle value wins over the question's
		/// EnteredAnswer. With no bundle value, rows start empty or at a type-specific default. A
		/// EULA checkbox row is appended last when needed.
		/// </summary>
		void createQuestionsViews(Bundle bundle) {
			string rawString = "";
			var inflater = (LayoutInflater)GetSystemService (Context.LayoutInflaterService);

			foreach (var question in _questions) {
				var newQuestionView = inflater.Inflate (Resource.Layout.FormCheckoutItem, null);
				newQuestionView.SetTag (Resource.Id.viewTagQuestionId, question.Id);
				newQuestionView.SetTag (Resource.Id.viewTagQuestionType, (int)question.Type);
				newQuestionView.FindViewById<TextView> (Resource.Id.answerLabel).Text = question.Text;
				newQuestionView.FindViewById<TextView> (Resource.Id.answerLabel).SetTextColor (Resources.GetColor (Resource.Color.dark_text));
				int size = Resources.GetDimensionPixelSize (Resource.Dimension.text_size_uber_small);
				newQuestionView.FindViewById<TextView> (Resource.Id.answerLabel).SetTextSize (ComplexUnitType.Px, size);
				var spinnerEditText = newQuestionView.FindViewById<Spinner> (Resource.Id.answerSpinner);
				var answersInput = newQuestionView.FindViewById<EditText> (Resource.Id.answerInput);
				var answerToggle = newQuestionView.FindViewById<CheckBox> (Resource.Id.answerToggle);

				// A null bundle or a missing key gives null, which sends each case to its stored
				// answer instead.
				rawString = bundle != null ? bundle.GetString (question.Id + "") : null;

				answersInput.SetBackgroundResource(Resource.Drawable.rounded_white_container);
				answersInput.Hint = question.Placeholder;
				// Every edit puts back the plain rounded background, replacing any other
				// background set on the field.
				answersInput.TextChanged += (sender, args) => {
					answersInput.SetBackgroundResource(Resource.Drawable.rounded_white_container);
				};

				switch (question.Type) {
				case QuestionType.EditNumber:
				case QuestionType.EditText:
					spinnerEditText.Visibility = ViewStates.Gone;
					answersInput.Visibility = ViewStates.Visible;
					answerToggle.Visibility = ViewStates.Gone;
					if (rawString != null) {
						answersInput.Text = rawString;
					} else {
						answersInput.Text = question.EnteredAnswer == null ? "" : question.EnteredAnswer.Value.ToString ();
					}


					break;
				case QuestionType.MutliLineEditText:
					spinnerEditText.Visibility = ViewStates.Gone;
					answersInput.Visibility = ViewStates.Visible;
					answerToggle.Visibility = ViewStates.Gone;
					answersInput.SetSingleLine (false);
					if (rawString != null) {
						answersInput.Text = rawString;
					} else {
						answersInput.Text = question.EnteredAnswer == null ? "" : question.EnteredAnswer.Value.ToString ();
					}
					break;
				case QuestionType.EditPhone:
					spinnerEditText.Visibility = ViewStates.Gone;
					answersInput.Visibility = ViewStates.Visible;
					answersInput.SetBackgroundResource(Resource.Drawable.rounded_white_container);
					answerToggle.Visibility = ViewStates.Gone;
					if (rawString != null) {
						answersInput.Text = rawString;
					} else {
						// An unanswered phone row starts with the backend's phone prefix instead
						// of being empty.
						answersInput.Text = question.EnteredAnswer == null ? LpBackend.Instance.PhonePrefix : question.EnteredAnswer.Value.ToString ();
					}
					answersInput.InputType = InputTypes.ClassPhone;
					break;
				case QuestionType.EditEmail:
					spinnerEditText.Visibility = ViewStates.Gone;
					answersInput.Visibility = ViewStates.Visible;
					answersInput.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
					answerToggle.Visibility = ViewStates.Gone;
					if (rawString != null) {
						answersInput.Text = rawString;
					} else if (question.EnteredAnswer != null) {
						answersInput.Text = question.EnteredAnswer.Value.ToString ();
					} else if (GetDefaultUsersEmail() != null) {
						answersInput.Text = GetDefaultUsersEmail ();
					}
					break;
				case QuestionType.Password:
					spinnerEditText.Visibility = ViewStates.Gone;
					answersInput.Visibility = ViewStates.Visible;
					answersInput.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
					answersInput.TransformationMethod = PasswordTransformationMethod.Instance;
					answerToggle.Visibility = ViewStates.Gone;
					if (rawString != null) {
						answersInput.Text = rawString;
					} else {
						answersInput.Text = question.EnteredAnswer == null ? "" : question.EnteredAnswer.Value.ToString ();
					}
					break;
				case QuestionType.Date:
					spinnerEditText.Visibility = ViewStates.Gone;
					answersInput.Visibility = ViewStates.Visible;
					answerToggle.Visibility = ViewStates.Gone;
					if (rawString != null) {
						answersInput.Text = rawString;
					} else {
						answersInput.Text = question.EnteredAnswer == null ? "" : question.EnteredAnswer.Value.ToString ();
					}
					// The input type is set to none, so typing is blocked; click and gaining focus
					// both open the picker, which fills the field.
					answersInput.InputType = InputTypes.Null;
					// The lambda captures this row's field and question, so each picker writes
					// back to the row that opened it.
					answersInput.Click += (sender, args) => ShowDatePickerDialog(answersInput, question.EnteredAnswer);
					answersInput.FocusChange += (sender, args) => {
						if (args.HasFocus)
							ShowDatePickerDialog(answersInput,question.EnteredAnswer);
					};
					break;
				case QuestionType.Time:
					spinnerEditText.Visibility = ViewStates.Gone;
					answersInput.Visibility = ViewStates.Visible;
					answerToggle.Visibility = ViewStates.Gone;
					if (rawString != null) {
						answersInput.Text = rawString;
					} else {
						answersInput.Text = question.EnteredAnswer == null ? "" : question.EnteredAnswer.Value.ToString ();
					}
					answersInput.InputType = InputTypes.Null;
					answersInput.Click += (sender, args) => ShowTimePickerDialog(answersInput, question.EnteredAnswer);
					answersInput.FocusChange += (sender, args) => {
						if (args.HasFocus)
							ShowTimePickerDialog(answersInput,question.EnteredAnswer);
					};
					break;
				case QuestionType.Toggle:
					spinnerEditText.Visibility = ViewStates.Gone;
					answersInput.Visibility = ViewStates.Gone;
					answerToggle.Visibility = ViewStates.Visible;
					if (rawString != null) {
						answerToggle.Checked = "true".Equals(rawString);
					} else if (question.EnteredAnswer != null) {
						// Here the answer object itself is stringified, unlike other cases, which
						// use EnteredAnswer.Value.
						answerToggle.Checked = "true".Equals(question.EnteredAnswer.ToString());
					}
					break;
				case QuestionType.Combobox:
					spinnerEditText.Visibility = ViewStates.Visible;
					answersInput.Visibility = ViewStates.Gone;
					answerToggle.Visibility = ViewStates.Gone;
					var strings = new string[question.Answers.Count];
					for (var i = 0; i < question.Answers.Count; i++) {
						strings [i] = question.Answers [i].Text;
					}
					var adapter = new ArrayAdapter<string>(BaseContext, Android.Resource.Layout.SimpleSpinnerItem, strings);
					adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
					spinnerEditText.Adapter = adapter;
					// The stored answer is matched by answer id; the loop keeps the last match,
					// and with no match position stays 0, so the first item is selected.
					spinnerEditText.SetSelection(-1);
					if (question.EnteredAnswer != null) {
						var position = 0;
						for (var i = 0; i < strings.Length; i++) {
							if (question.EnteredAnswer.Value.ToString ().Equals (question.Answers [i].Id.ToString ())) {
								position = i;
							}
						}
						spinnerEditText.SetSelection(position);
					}
					// Runs after the stored-answer match, so a saved selection text overrides it;
					// if that text matches no item the first item is selected.
					if (rawString != null) {
						int position = 0;
						for (int i = 0; i < strings.Length; i++) {
							if (rawString.Equals(strings[i])) {
								position = i;
							}
						}
						spinnerEditText.SetSelection (position);
					}
					break;
				// The label is replaced by HTML from the question text, with links made clickable;
				// neither GetAnswers nor OnSaveInstanceState handles this type, so it yields no
				// answer.
				case QuestionType.TextOnly:
					var keeperTextView = newQuestionView.FindViewById<TextView> (Resource.Id.answerLabel);
					keeperTextView.Text = "";
					keeperTextView.Append(Html.FromHtml(question.Text));
					keeperTextView.MovementMethod = new LinkMovementMethod();
					break;
				}

				_questionsContainer.AddView(newQuestionView);
			}

			if (_needToShowEULA) {
				var eulaContainer = inflater.Inflate (Resource.Layout.FormCheckoutItem, null);
				// Tagged as a Toggle so OnSaveInstanceState stores its state like any checkbox
				// under key "-100".
				eulaContainer.SetTag (Resource.Id.viewTagQuestionId, IdTagForEula);
				eulaContainer.SetTag (Resource.Id.viewTagQuestionType, (int)QuestionType.Toggle);
				var eulaCheckbox = eulaContainer.FindViewById<CheckBox> (Resource.Id.answerToggle);
				var eulaTextView = eulaContainer.FindViewById<TextView> (Resource.Id.answerLabel);
				eulaTextView.Text = "";
				eulaTextView.Append(Html.FromHtml(_eulaText));
				eulaTextView.MovementMethod = new LinkMovementMethod();
				eulaTextView.Visibility = ViewStates.Visible;
				eulaCheckbox.Visibility = ViewStates.Visible;
				// Each change is reported to the backend and mirrored into _isEulaChecked.
				eulaCheckbox.CheckedChange += (sender, args) => {
					LpBackend.Instance.OnCheckEulaTextAgree(eulaCheckbox.Checked);
					_isEulaChecked = eulaCheckbox.Checked;
				};

				rawString = bundle != null ? bundle.GetString (IdTagForEula + "") : null;

				if (rawString != null) {
					eulaCheckbox.Checked = "true".Equals (rawString);
				} else {
					// Without saved state the box always starts unchecked, which also fires the
					// change handler when the state changes.
					eulaCheckbox.Checked = false;
				}

				_questionsContainer.AddView(eulaContainer);
			}

		}

		/// <summary>
		/// Opens a date picker starting on the field's current date when it parses as dd.MM.yyyy.
		/// Otherwise it starts on the stored answer, or on 1 January 1950 for personal info or
		/// today elsewhere. Any failure, such as a malformed stored answer, is logged and no dialog
		/// appears.
		/// </summary>
		public void ShowDatePickerDialog(TextView v,  EnteredAnswer enteredAnswer)
		{	
            try
            {
                _currentDateTimePickerView = v;
                Android.Support.V4.App.DialogFragment newFragment;
                Calendar calendar = Calendar.Instance;
                Java.Util.Date currentDate = ParseDate(_currentDateTimePickerView.Text);
                if (currentDate != null)
                {
                    calendar.Time = currentDate;
                    // Calendar months are zero-based, so March arrives as 2 and is passed on
                    // unchanged.
                    newFragment = DatePickerFragment.NewInstance(calendar.Get(CalendarField.Year),
                                                                 calendar.Get(CalendarField.Month),
                                                                 calendar.Get(CalendarField.DayOfMonth));
                }
                else
                {
                    if (enteredAnswer == null){
                        newFragment = _applicationScreenType == ApplicationScreenType.PersonalInfoScreen 
                            ? DatePickerFragment.NewInstance(1950, 0, 1) 
                            : DatePickerFragment.NewInstance(DateTime.Now.Year, DateTime.Now.Month - 1, DateTime.Now.Day);
                    }
                    else{
                        // Expects day.month.year: "7.3.1990" becomes year 1990, month index 2 and
                        // day 7, hence the minus one on the month.
                        string[] dateSplit = enteredAnswer.Value.ToString().Split(new[] { '.' }, 3);
                        newFragment = DatePickerFragment.NewInstance(
                            int.Parse(dateSplit[2]), int.Parse(dateSplit[1]) - 1, int.Parse(dateSplit[0]));
                    }
                }
                newFragment.Show(this.SupportFragmentManager, "datePicker");
            }catch(Exception ex)
            {
                LpLogger.LOG_W("Cant show datePickerDialog", ex);
            }
		}

        /// <summary>
        /// Returns null instead of throwing when the text does not parse, including an empty field,
        /// so callers fall back to defaults.
        /// </summary>
        private Java.Util.Date ParseDate(string text)
        {
            try
            {
                DateFormat format = new SimpleDateFormat("dd.MM.yyyy");
                return format.Parse(text);
            }
            catch (ParseException)
            {
                return null;
            }
        }

        /// <summary>
        /// Turns the zero-based month back to calendar form, so year 1990, month 2 and day 7 give
        /// "7.3.1990", the form ParseDate reads. Clearing the target means a callback with no open
        /// picker changes nothing.
        /// </summary>
        public void OnDateSet (DatePicker view, int year, int monthOfYear, int dayOfMonth)
		{
            if (_currentDateTimePickerView != null)
            {
                _currentDateTimePickerView.Text = dayOfMonth + "." + (monthOfYear + 1) + "." + year;
                _currentDateTimePickerView = null;
            }
		}

        /// <summary>
        /// Starts on the field's time when it parses as HH:mm; otherwise it starts on the next hour
        /// and the current minute. At 23:40 that is 0 and 40, because of the modulo.
        /// </summary>
        public void ShowTimePickerDialog(TextView v,  EnteredAnswer enteredAnswer)
        {
            _currentDateTimePickerView = v;
            Android.Support.V4.App.DialogFragment newFragment;
            Calendar calendar = Calendar.Instance;
            Java.Util.Date currentTime = ParseTime(_currentDateTimePickerView.Text);
            if (currentTime != null)
            {
                calendar.Time = currentTime;
                newFragment = TimePickerFragment.NewInstance(calendar.Get(CalendarField.HourOfDay),
                                                             calendar.Get(CalendarField.Minute));
            }
            else
            {
                DateTime now = DateTime.Now;
                newFragment = TimePickerFragment.NewInstance((now.Hour + 1) % 24, DateTime.Now.Minute);
            }
            newFragment.Show(this.SupportFragmentManager, "timePicker");
        }

        private Java.Util.Date ParseTime(string text)
        {
            try
            {
                DateFormat format = new SimpleDateFormat("HH:mm");
                return format.Parse(text);
            }
            catch (ParseException)
            {
                return null;
            }
        }

		public void OnTimeSet (TimePicker view, int hourOfDay, int minute)
		{
            if (_currentDateTimePickerView != null)
            {
                // The minute is written without padding, so 9:05 appears as "9:5".
                _currentDateTimePickerView.Text = hourOfDay + ":" + minute;
                _currentDateTimePickerView = null;
            }
		}

		/// <summary>
		/// Wraps each row's input view in a QuestionProxy with its type and question id, in
		/// container order. The EULA row is skipped, and TextOnly rows add nothing.
		/// </summary>
		private List<IQuestionProxy> GetAnswers() {
			List<IQuestionProxy> answers = new List<IQuestionProxy> ();

			for (int childIndex = 0; childIndex < _questionsContainer.ChildCount; childIndex++) {
				var question = (ViewGroup)_questionsContainer.GetChildAt (childIndex);
				if ((int)question.GetTag(Resource.Id.viewTagQuestionId) == IdTagForEula || (string)question.GetTag(Resource.Id.viewTagQuestionId) == "eula") {
					continue;
				}
				int questionId = (int)question.GetTag (Resource.Id.viewTagQuestionId);
				switch ((QuestionType)((int)question.GetTag (Resource.Id.viewTagQuestionType))) {
				case QuestionType.EditPhone:
					answers.Add (new QuestionProxy (question.FindViewById(Resource.Id.answerInput), QuestionType.EditPhone, questionId));
					break;
				case QuestionType.EditEmail:
					answers.Add (new QuestionProxy (question.FindViewById(Resource.Id.answerInput), QuestionType.EditEmail, questionId));
					break;
				case QuestionType.EditNumber:
					answers.Add (new QuestionProxy (question.FindViewById(Resource.Id.answerInput), QuestionType.EditNumber, questionId));
					break;
				case QuestionType.MutliLineEditText:
					answers.Add (new QuestionProxy (question.FindViewById(Resource.Id.answerInput), QuestionType.MutliLineEditText, questionId));
					break;
				case QuestionType.EditText:
					answers.Add (new QuestionProxy (question.FindViewById(Resource.Id.answerInput), QuestionType.EditText, questionId));
					break;
				case QuestionType.Password:
					answers.Add (new QuestionProxy (question.FindViewById(Resource.Id.answerInput), QuestionType.Password, questionId));
					break;
				case QuestionType.Date:
					answers.Add (new QuestionProxy (question.FindViewById(Resource.Id.answerInput), QuestionType.Date, questionId));
					break;
				case QuestionType.Time:
					answers.Add (new QuestionProxy (question.FindViewById(Resource.Id.answerInput), QuestionType.Time, questionId));
					break;
				case QuestionType.Toggle:
					answers.Add (new QuestionProxy (question.FindViewById(Resource.Id.answerToggle), QuestionType.Toggle, questionId));
					break;
				case QuestionType.Combobox:
					answers.Add (new QuestionProxy (question.FindViewById(Resource.Id.answerSpinner), QuestionType.Combobox, questionId));
					break;
				}
			}

			return answers;
		}

		/// <summary>
		/// Kept empty, without calling the base method; restoring values is done by
		/// createQuestionsViews from the bundle passed to OnCreate.
		/// </summary>
		protected override void OnRestoreInstanceState (Bundle savedInstanceState)
		{
		}
            
		/// <summary>
		/// Returns null when no account name contains "@", and the empty string if the account
		/// lookup throws.
		/// </summary>
		private String GetDefaultUsersEmail()
		{
            try{
			    var acct = AccountManager.Get(this).GetAccounts();
			    return acct.Where(account => account.Name.Contains("@"))
				    .Select(account => account.Name).FirstOrDefault();
            }
            catch (Exception)
            {
                return "";
            }
		}

		/// <summary>
		/// Exposes the screen type chosen in OnCreate.
		/// </summary>
		public ApplicationScreenType ApplicationScreenType{
			get{ return _applicationScreenType; }
		}
    }


}
