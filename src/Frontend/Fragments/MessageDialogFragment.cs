/*
 * Builds and shows an alert dialog for either one backend message or an invite-friend share post,
 * and holds the user's answer so the message can read it back through the interface getters.
 * NewInstance stores a dialog id and a message id in the arguments, and OnCreateDialog reads them.
 * Share ids take the share path. Any other id loads a Message and builds its view from the
 * message's visual type. Message buttons call back into the message. SetupListenersAndCreateDialog
 * reports showing start and end to the backend, and ShowMessage adds the fragment to the current
 * activity from a posted callback.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Graphics;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary;
using BackendLibrary.Backend.Logger;
using BackendLibrary.SocialNetworks;
using BackendLibrary.SocialNetworks.Vkontakte;
using BackendLibrary.SocialNetworks.Facebook;
using BackendLibrary.SocialNetworks.Odnoklassniki;
using BackendLibrary.SocialNetworks.Twitter;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Utils.i18n;
using BackendLibrary.Backend.Config;
using Message = BackendLibrary.Backend.Utils.Messages.Message;

namespace Frontend.Fragments
{
	/// <summary>
	/// The getters read views that OnCreateDialog inflated for every message type. Views a type
	/// does not use still hold their defaults. If creation never reached them, as on the share
	/// path, each getter's catch returns false, an empty string or zero instead.
	/// </summary>
	public class MessageDialogFragment : Android.Support.V4.App.DialogFragment, IPlainMessage, IMessageSelectAnswer, IMessageWithCheckBox, IMessageWithStarsAndTextField, IMessageWithTextField
	{
		private TextView _messageText;

		private EditText _userInput;

		private RatingBar _userRating;

		private TextView _checkboxText;

		private CheckBox _checkBox;

		private ViewGroup _container;

		/// <summary>
		/// Stays null on the share path and before OnCreateDialog. SetupListenersAndCreateDialog,
		/// OnResume and OnDismiss check for that null to skip message-specific work.
		/// </summary>
		private Message _message;

		private long _messageId;

		/// <summary>
		/// Set only by a tap on a list item, before OkButtonClicked runs, so the message can fetch
		/// the choice through GetSelectorAnswer. It stays null if nothing was tapped.
		/// </summary>
		private String _selectorAnswer;

		/// <summary>
		/// The posted dialogs equal the share ids the dialog checks, so their message id is a card id.
		/// </summary>
		public enum HintTypes
		{
			InviteFriendFacebookPosted = DialogIdButton.ID_SHARE_BUTTON,
			InviteFriendVkontaktePosted = DialogIdButton.ID_SHARE_BUTTON_VK,
			InviteFriendOdnoklassnikiPosted = DialogIdButton.ID_SHARE_BUTTON_OK,
			InviteFriendTwitterPosted = DialogIdButton.ID_SHARE_BUTTON_TWITTER,
			/// <summary>
			/// Unlike the four posted values, this one comes from a separate dialog id set rather
			/// than the share button ids.
			/// </summary>
			PhoneDonationMessage = Helpers.Consts.NewDialogIds.SMS_DONATION_MESSAGE
		}

		public MessageDialogFragment ()
		{
		}

		/// <summary>
		/// The arguments bundle is kept when the framework re-creates the fragment, so both ids are
		/// read from it in OnCreateDialog rather than passed in by constructor.
		/// </summary>
		public static MessageDialogFragment NewInstance (int dialogId, long messageId)
		{
			var frag = new MessageDialogFragment ();
			var args = new Bundle ();
			args.PutInt ("DIALOG_ID_BUTTON", dialogId);
			args.PutLong ("MESSAGE_ID", messageId);
			frag.Arguments = args;
			return frag;
		}
			
		public override Android.App.Dialog OnCreateDialog (Bundle p0)
		{
			try {
				var alertDialogBuilder = new AlertDialog.Builder (Activity);
				var inflater = Activity.LayoutInflater;

				var id = Arguments.GetInt ("DIALOG_ID_BUTTON");
				_messageId = Arguments.GetLong ("MESSAGE_ID");

				// The four share ids build a text-entry dialog around an invite-friend card. Here
				// the message id is the card id, cast to int for GetCard.
				if (Arguments.GetInt ("DIALOG_ID_BUTTON") == DialogIdButton.ID_SHARE_BUTTON ||
				   Arguments.GetInt ("DIALOG_ID_BUTTON") == DialogIdButton.ID_SHARE_BUTTON_VK ||
				   Arguments.GetInt ("DIALOG_ID_BUTTON") == DialogIdButton.ID_SHARE_BUTTON_OK ||
				   Arguments.GetInt ("DIALOG_ID_BUTTON") == DialogIdButton.ID_SHARE_BUTTON_TWITTER) {
					EventHandler<Android.Content.DialogClickEventArgs> onOk = null, onOkVk = null, onOkOk = null, onOkTw = null;
					var dialog = inflater.Inflate (Resource.Layout.custom_invite_friend_dialog, null);
					EventHandler<Android.Content.DialogClickEventArgs> onCickListener = null;
					var inputText = dialog.FindViewById<EditText> (Resource.Id.share_message_text);
					var card = LpBackend.Instance.GetCard ((int)Arguments.GetLong ("MESSAGE_ID")) as InviteFriendCard;
					// The Twitter share id takes WallTextTwitter, and the other three take
					// WallText, as the editable starting text.
					inputText.Text = (id == DialogIdButton.ID_SHARE_BUTTON_TWITTER) ? card.WallTextTwitter : card.WallText;

					// Each case sets the network icon and a positive handler. The handler posts
					// the field's text together with the card's LpLink to the matching account. It
					// reads inputText only when clicked, so the user's edits are what gets posted.
					switch (Arguments.GetInt ("DIALOG_ID_BUTTON")) { 
					case DialogIdButton.ID_SHARE_BUTTON:
						dialog.FindViewById<ImageView> (Resource.Id.img_share_friends).SetImageResource (Resource.Drawable.ic_invite_friend_fb);
						if (onOk == null)
							onOk = delegate {
								FacebookPost.PostMessage (LpBackend.Instance.FacebookAccount, 
									new SocialMessage (inputText.Text.ToString (), 
									card.LpLink));
							};
						onCickListener = onOk;
						break;
					case DialogIdButton.ID_SHARE_BUTTON_VK:
						dialog.FindViewById<ImageView> (Resource.Id.img_share_friends).SetImageResource (Resource.Drawable.ic_invite_friend_vk);
						if (onOkVk == null)
							onOkVk = delegate {
								VkontaktePost.PostMessage (LpBackend.Instance.VkontakteAccount, 
									new SocialMessage (inputText.Text.ToString (), 
									card.LpLink));
							};
						onCickListener = onOkVk;
						break;
					case DialogIdButton.ID_SHARE_BUTTON_OK:
						dialog.FindViewById<ImageView> (Resource.Id.img_share_friends).SetImageResource (Resource.Drawable.ic_invite_friend_odn);
						if (onOkOk == null)
							onOkOk = delegate {
								OdnoklassnikiPost.PostMessage (LpBackend.Instance.OdnoklassnikiAccount, 
									new SocialMessage (inputText.Text.ToString (), 
									card.LpLink));
							};
						onCickListener = onOkOk;
						break;
					case DialogIdButton.ID_SHARE_BUTTON_TWITTER:
						dialog.FindViewById<ImageView> (Resource.Id.img_share_friends).SetImageResource (Resource.Drawable.ic_invite_friend_twitter);
						if (onOkTw == null)
							onOkTw = delegate {
								TwitterPost.PostMessage (LpBackend.Instance.TwitterAccount, 
									new SocialMessage (inputText.Text.ToString (), 
									card.LpLink));
							};
						onCickListener = onOkTw;
						break;
					}
						
					alertDialogBuilder.SetPositiveButton (I18N.POST, onCickListener);

					// The handler does nothing itself; an AlertDialog button still dismisses the
					// dialog when clicked.
					alertDialogBuilder.SetNegativeButton (I18N.CANCEL, delegate {
					});
						
					alertDialogBuilder.SetView (dialog);
					return SetupListenersAndCreateDialog(alertDialogBuilder);
				}
					
				// Showing start is reported now and reported again by ShowEvent once the dialog
				// appears.
				_message = LpBackend.Instance.GetMessageById (Arguments.GetLong ("MESSAGE_ID"));
				LpBackend.Instance.OnMessageStartShowing (_message.Id);

				// All four widget layouts are inflated whatever the visual type, so the answer
				// getters have views to read. Only the views a type needs are added to the
				// container.
				var messageDialog = inflater.Inflate (Resource.Layout.custom_message_alert_dialog, null);
				_container = messageDialog.FindViewById<ViewGroup> (Resource.Id.messageDialogContainer);

				var messageTextView = inflater.Inflate (Resource.Layout.textviews_visual, null);
				_messageText = messageTextView.FindViewById<TextView> (Resource.Id.message_text);
				var messageInputView = inflater.Inflate (Resource.Layout.edittext_visual, null);
				_userInput = messageInputView.FindViewById<EditText> (Resource.Id.message_input);

				var ratingView = inflater.Inflate (Resource.Layout.ratingbar_visual, null);
				_userRating = ratingView.FindViewById<RatingBar> (Resource.Id.message_rate);

				var checkView = inflater.Inflate (Resource.Layout.checkbox_visual, null);
				_checkBox = checkView.FindViewById<CheckBox> (Resource.Id.check_box);
				_checkboxText = checkView.FindViewById<TextView> (Resource.Id.check_box_text);
				
				switch (_message.VisualType) {
				case MessageVisualType.PlainTextMessage:
					alertDialogBuilder.SetMessage (_message.Text);
					break;
				// A tapped item closes the list dialog and stores its string before
				// OkButtonClicked. For example, with items a, b, c, tapping the second gives Which
				// 1 and stores "b".
				case MessageVisualType.MessageWithSelection:
					alertDialogBuilder.SetTitle (_message.Text);
					var items = (_message as ApplicationMessage).SelectionList;
					alertDialogBuilder.SetItems (items.ToArray (), delegate(object sender, DialogClickEventArgs args) {
						_selectorAnswer = items[args.Which];
						_message.OkButtonClicked ();
					});
					break;
				// The comment field starts hidden and appears on the first rating change. Both
				// handlers disable OK while the rating is below
				// MinimalFeedbackAfterBCRatingWithoutComment with no comment, or while a non-empty
				// comment fails IsFeedbackCommentAdequate. For example, with a threshold of 4, a
				// rating of 3 and no text, OK is disabled; typing an adequate comment enables it.
				case MessageVisualType.MessageWithStarsAndTextField:
					_messageText.Text = _message.Text;
					_userInput.SetMaxLines (5);
					_userInput.SetMinLines (2);
					_userInput.Visibility = ViewStates.Gone;
					_userInput.TextChanged += delegate {
						if(_userRating.Rating < LpBackend.Instance.MinimalFeedbackAfterBCRatingWithoutComment && String.IsNullOrEmpty (_userInput.Text)){
							_userInput.Hint = I18N.LEAVE_COMMENT_WHY_LOW_RATE;
						} else {
							_userInput.Hint = I18N.YOU_CAN_LEAVE_COMMENT_HERE;
						}

						// Dialog is the AlertDialog built below; these handlers run only after it
						// exists.
						var okButton = ((AlertDialog)Dialog).GetButton ((int)DialogButtonType.Positive);
						okButton.Enabled = true;
						if(_userRating.Rating < LpBackend.Instance.MinimalFeedbackAfterBCRatingWithoutComment && String.IsNullOrEmpty (_userInput.Text)){
							okButton.Enabled = false;
						}

						if(_userInput.Text.Length > 0 && !LpBackendUtils.IsFeedbackCommentAdequate (_userInput.Text)){
							okButton.Enabled = false;
						}
					};
					_userRating.RatingBarChange += delegate {
						// A rating dragged down to zero is pushed back to one, so the lowest
						// rating the message can receive is 1.
						if((int)_userRating.Rating == 0){
							_userRating.Rating = 1;
						}
						if(_userInput.Visibility == ViewStates.Gone){
							_userInput.Hint = I18N.YOU_CAN_LEAVE_COMMENT_HERE;
							_userInput.Visibility = ViewStates.Visible;
							((AlertDialog)Dialog).GetButton ((int)DialogButtonType.Positive).Enabled = true;
						}
						if(_userRating.Rating < LpBackend.Instance.MinimalFeedbackAfterBCRatingWithoutComment){
							_userInput.Hint = I18N.LEAVE_COMMENT_WHY_LOW_RATE;
						} else {
							_userInput.Hint = I18N.YOU_CAN_LEAVE_COMMENT_HERE;
						}
						var okButton = ((AlertDialog)Dialog).GetButton ((int)DialogButtonType.Positive);
						okButton.Enabled = true;
						if(_userRating.Rating < LpBackend.Instance.MinimalFeedbackAfterBCRatingWithoutComment && String.IsNullOrEmpty (_userInput.Text)){
							okButton.Enabled = false;
						}
						if(_userInput.Text.Length > 0 && !LpBackendUtils.IsFeedbackCommentAdequate (_userInput.Text)){
							okButton.Enabled = false;
						}
					};

					_container.AddView (messageTextView);
					_container.AddView (ratingView);
					_container.AddView (messageInputView);
					break;
				case MessageVisualType.MessageWithTextField:
					_messageText.Text = _message.Text;
					// Shows a numeric keyboard; GetTextFieldAnswer still returns the entry as a
					// string.
					_userInput.InputType = InputTypes.ClassNumber;
					_container.AddView (messageTextView);
					_container.AddView (messageInputView);
					break;
				case MessageVisualType.MessageWithCheckBox:
					_messageText.Text = _message.Text;
					// The checkbox label comes from the message's DoNotDisturbText, and
					// GetCheckBoxState reports its ticked state.
					_checkboxText.Text = (_message as ApplicationMessage).DoNotDisturbText;
					_container.AddView (messageTextView);
					_container.AddView (checkView);
					break;
				}


				// A button is added only when its text is non-empty. A selection message gets no
				// positive button, because tapping an item acts as OK.
				if (_message.VisualType != MessageVisualType.MessageWithSelection) {
					if (!String.IsNullOrEmpty (_message.PositiveButtonText)) {
						alertDialogBuilder.SetPositiveButton (_message.PositiveButtonText, delegate {
							_message.OkButtonClicked ();
						});
					}
					if (!String.IsNullOrEmpty (_message.NegativeButtonText)) {
						alertDialogBuilder.SetNegativeButton (_message.NegativeButtonText, delegate {
							_message.CancelButtonClicked ();
						});
					}
				} else {
					if (!String.IsNullOrEmpty (_message.NegativeButtonText)) {
						alertDialogBuilder.SetNegativeButton (_message.NegativeButtonText, delegate {
							_message.CancelButtonClicked ();
						});
					}
				}

				// Plain and selection messages use the builder's own message or item list. The
				// other types need the container as a custom view.
				if(_message.VisualType != MessageVisualType.PlainTextMessage &&
					_message.VisualType != MessageVisualType.MessageWithSelection)
				{
				  alertDialogBuilder.SetView(messageDialog);
				}

				return SetupListenersAndCreateDialog (alertDialogBuilder);
			} catch (Exception e) {
				// Creation failures are logged with both ids and the fragment is dismissed. The
				// base dialog is returned so the framework still receives a Dialog object.
				LpLogger.LOG_E ("Can't create MessageDialogFragment with params " +
				"category-id: " + Arguments.GetInt ("DIALOG_ID_BUTTON") + " "
				+ "message-id: " + Arguments.GetLong ("MESSAGE_ID"), e);
				Dismiss();
				return base.OnCreateDialog (p0);
			}

		}

		public override void OnPause ()
		{
			base.OnPause ();
		}

		/// <summary>
		/// Share dialogs return before any listener is attached because _message is null.
		/// Cancelling a dialog also dismisses it, so a cancel reports showing end twice.
		/// </summary>
		private Android.App.Dialog SetupListenersAndCreateDialog(AlertDialog.Builder alertDialogBuilder) {
			var dialog = alertDialogBuilder.Create ();
			if (_message == null) {
				return dialog;
			}
			dialog.CancelEvent += delegate {
				LpBackend.Instance.OnMessageEndShowing (_message.Id);
			};
			dialog.DismissEvent += delegate {
				LpBackend.Instance.OnMessageEndShowing (_message.Id);
			};
			dialog.ShowEvent +=  delegate {
				LpBackend.Instance.OnMessageStartShowing (_message.Id);
			};
			return dialog;
		}

		public override void OnResume ()
		{
			base.OnResume ();
			// For the app-review id, the owner activity's
			// PreventQuitingOnMinimazeDailogIsShowingNow flag is set on every resume.
			if (Arguments.GetInt ("DIALOG_ID_BUTTON") == DialogIdButton.ID_APP_REVIEW) {
				((BaseActivity)Dialog.OwnerActivity).PreventQuitingOnMinimazeDailogIsShowingNow = true;
			}

			try {
				if (_message == null)
					return;
				
				// OK is enabled only when a rating above zero exists, whether the feedback dialog
				// is shown fresh or resumed. The rating bar is found through the dialog's custom
				// view, and a failed lookup is logged as a warning.
				if (_message.LogicType == MessageLogicType.LeaveFeedbackAfterBonusCardValidation) {
					var okButton = ((AlertDialog)Dialog).GetButton ((int)DialogButtonType.Positive);
					RatingBar ratingBar = Dialog.FindViewById<RatingBar> (Resource.Id.message_rate);
					if(ratingBar.Rating > 0){
						okButton.Enabled = true;
					} else {
						okButton.Enabled = false;
					}
				}
			} catch (Exception f) {
				LpLogger.LOG_W ("Cant find dialog or button", f);
			}
		}

		public override void OnDismiss (IDialogInterface dialog)
		{
			try {
				if(_message == null){
					base.OnDismiss (dialog);
					return;
				}
				// Clears the owner activity's flag for the two promo-code logic types before the
				// base dismissal runs.
				if(_message.LogicType == MessageLogicType.AskAboutPromoCode || _message.LogicType == MessageLogicType.PleaseEnterPromoCode) {
					((BaseActivity)Dialog.OwnerActivity).PreventQuitingOnMinimazeDailogIsShowingNow = false;
				}

				base.OnDismiss (dialog);
			} catch (Exception f) {
				LpLogger.LOG_E ("Cant dismiss message", f);
				base.OnDismiss (dialog);
			}
		}
			
		public void ShowMessage ()
		{
			// A button that closed the last dialog may have started another screen: the dialog is
			// added on the main thread's next turn, to the screen that is current then.
			var screen = SyvoTia.Context as BaseActivity;
			// Nothing is shown when the context is not a BaseActivity.
			if (screen != null) {
				screen.Handler.Post (AddToCurrentScreen);
			}
		}

		private void AddToCurrentScreen ()
		{
			try {
				// The dialog cannot be closed by back press or an outside touch; only its buttons
				// or list items close it.
				base.Cancelable = false;
				var activity = SyvoTia.Context as FragmentActivity;
				if (activity != null) {
					var transaction = activity.SupportFragmentManager.BeginTransaction ();
					// The tag is the class name. CommitAllowingStateLoss lets the add go through
					// even after the activity has saved its state.
					transaction.Add (this, this.Class.Name);
					transaction.CommitAllowingStateLoss ();
				}

			} catch (Exception e) {
				LpLogger.LOG_E ("Cant show message", e);
			}
		}
			
		public bool GetCheckBoxState() {
			try {
				return _checkBox.Checked;
			}
			catch (Exception e) {
				return false;
			}
		}

		public string GetSelectorAnswer() {
			try {	
				return _selectorAnswer;
			}
			catch(Exception e){
				return "";
			}
		}

		public string GetTextFieldAnswer() {
			try {	
				return _userInput.Text;
			}
			catch(Exception e){
				return "";
			}
		}

		public int GetRatingNumber (){
			try {	
				// The rating is truncated, so 3.5 stars become 3.
				return (int)_userRating.Rating;
			}
			catch(Exception e){
				return 0;
			}
		}
	}
}
