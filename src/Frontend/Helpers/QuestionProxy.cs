/*
 * Wraps one answer view of a question and turns its current state into an EnteredAnswer for the
 * backend. The question type given at construction decides how the view is cast and read. Text
 * fields give their text, toggles give "true" or "false", and comboboxes give the id of the
 * selected option, found through the matching Question. The proxy can also mark a text answer as
 * wrong with a red border and move focus to the answer view.
 */
using System;
using Android.Widget;
using Android.Views;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.QuestionProxy;
using Frontend.Activities;
using Java.Lang;

namespace Frontend.Helpers
{
	class QuestionProxy : IQuestionProxy
	{
		private View _answerView = null;
		private QuestionType _questionType;
		private int _questionId;

		public QuestionProxy(View answerView, QuestionType questionType, int questionId)
		{
			this._answerView = answerView;
			this._questionType = questionType;
			this._questionId = questionId;
		}

		public EnteredAnswer GetAnswer()
		{
			// Stays "-1" for TextOnly and for a combobox whose question is not found.
			string text = "-1";

			switch (_questionType)
			{
				case QuestionType.EditPhone:
				case QuestionType.EditEmail:
					text = ((EditText) _answerView).Text;
					// Only spaces are trimmed; tabs and line breaks remain.
					text = text.Trim(new [] { ' '});
					break;

				case QuestionType.Date:
				case QuestionType.Password:
				case QuestionType.MutliLineEditText:
				case QuestionType.Time:
				case QuestionType.EditNumber:
				case QuestionType.EditText:
					text = ((EditText) _answerView).Text;
					break;

				case QuestionType.Toggle:
					text = ((CheckBox) _answerView).Checked ? "true" : "false";
					break;

				case QuestionType.Combobox:
					Question question = null;
					var questions = new System.Collections.Generic.List<Question>();
					// The question is looked up by id across the open form card's, personal info
					// and, when a menu exists, delivery questions; the first match wins.
					var formActivity = SyvoTia.Context as FormActivity;
					if (formActivity != null && formActivity.ApplicationScreenType == ApplicationScreenType.FormCardScreen)
					{
						// A missing CARD_ID extra reads as card id 0.
						questions.AddRange(((FormCard)BackendLibrary.LpBackend.Instance.GetCard(formActivity.Intent.GetIntExtra("CARD_ID", 0))).FormQuestions);
					}
					if (BackendLibrary.LpBackend.Instance.PersonalInfoQuestions != null)
					{
						questions.AddRange(BackendLibrary.LpBackend.Instance.PersonalInfoQuestions);
					}
					if (BackendLibrary.LpBackend.Instance.Menu != null && BackendLibrary.LpBackend.Instance.DeliveryQuestions != null) 
					{
						questions.AddRange(BackendLibrary.LpBackend.Instance.DeliveryQuestions);
					}					
					foreach (var q in questions)
					{
						if (q.Id == _questionId)
						{
							question = q;
							break;
						}
					}
					var selectedItem = ((Spinner) _answerView).SelectedItem.ToString();
					// An empty selection gives an empty answer and skips the id lookup.
					if (string.IsNullOrEmpty(selectedItem))
					{
						text = "";
                        break;
					}
					if (question != null)
					{
                        // The answer is the option id as text, not the shown label. Example: a
                        // selection whose option id is 3 yields "3".
                        text = question.FindComboboxAnswerIdByString(selectedItem).ToString();
					}
					break;
                
				case QuestionType.TextOnly:
					break;

				default:
					// Any type not listed above throws, so each new question type needs a case
					// here.
					throw new ArgumentOutOfRangeException();
			}
			return EnteredAnswer.ValueOf(text, _questionType, _questionId);
		}

		public void HightlightWrongAnswer()
		{
			// Only EditText answers are highlighted; toggles and spinners stay unchanged.
			if (_answerView is EditText)
			{
				(_answerView as EditText).SetBackgroundResource(Resource.Drawable.editext_red_border);
			}
		}

		public void SetFocusToAnswer()
		{
			var baseActivity = SyvoTia.Context as BaseActivity;
			var layout = baseActivity.FindViewById<LinearLayout>(Resource.Id.linear_layout);
			// When the layout exists it takes focus first, and the answer view takes it after.
			if (layout != null)
			{
				baseActivity.FindViewById<LinearLayout>(Resource.Id.linear_layout).RequestFocus();
				_answerView.RequestFocus();
			}
			else
			{
				_answerView.RequestFocus();
			}
		}
	}
}
