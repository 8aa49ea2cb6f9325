/*
 * Looks up a server message by the id stored in its arguments during OnCreate, keeps its points
 * value and text, and shows them in OnCreateView together with an OK button. The OK button calls
 * the message's OkButtonClicked and then dismisses the dialog. The backend is told that showing
 * began in OnCreate and that it ended in OnDismiss. Exceptions in either creation step are logged
 * and cancel the dialog.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.Utils;
using BackendLibrary.Utils.i18n;
using BackendLibrary.Backend.Utils.Messages;
using Java.Lang;
using Java.Util;
using Android.Support.V4.App;
using BackendLibrary.Backend;

namespace Frontend.Fragments
{
	/// <summary>
	/// Full-screen dialog showing the bonus points from a server message. Create it through
	/// NewInstance so MESSAGE_ID survives fragment recreation.
	/// </summary>
	public class SuperPointsDialogFragment : DialogFragment, IMessageWithPoints
	{
		int _pointsValue;
		string _pointsText;
		ServerMessage _message;

		/// <summary>
		/// Android needs a public parameterless constructor to recreate the fragment; the arguments
		/// set by NewInstance are restored with it.
		/// </summary>
		public SuperPointsDialogFragment ()
		{
			
		}

	    public static SuperPointsDialogFragment NewInstance(long messageId)
	    {
           SuperPointsDialogFragment f = new SuperPointsDialogFragment();

            Bundle args = new Bundle();
			args.PutLong ("MESSAGE_ID", messageId);
            f.Arguments = args;

            return f;
	    }

	    public override void OnCreate(Bundle savedInstanceState)
	    {
			try
			{
				base.OnCreate(savedInstanceState);

				// If the lookup returns null, reading Points throws. A result that is not a
				// ServerMessage throws at the cast. In both cases _message stays null, so
				// OnDismiss sends no end notification.
				_message = (ServerMessage)LpBackend.Instance.GetMessageById (Arguments.GetLong ("MESSAGE_ID"));
				_pointsValue = _message.Points;
				_pointsText = _message.PointsString;

				SetStyle(DialogFragment.StyleNoTitle, 16973833);

				// Paired with OnMessageEndShowing in OnDismiss, which the OK handler's Dismiss also
				// reaches.
				LpBackend.Instance.OnMessageStartShowing(_message.Id);
			}
			catch(System.Exception e)
			{
				LpLogger.LOG_E ("Super error in OnCreate of SuperPointsDialogFragment ", e);

				// Dialog may not exist yet during OnCreate, hence the null check.
				if (Dialog != null) 
				{
					Dialog.Cancel ();
				}
			}
	    }

		public override void OnDismiss (IDialogInterface dialog)
		{
			base.OnDismiss (dialog);

			// Skips the end notification when OnCreate failed before _message was assigned,
			// matching the start call that was never made.
			if (_message != null)
			{
				LpBackend.Instance.OnMessageEndShowing (_message.Id);
			}
		}

	    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	    {
			try
			{
				var inflatedView = inflater.Inflate(Resource.Layout.SuperpointsMessageLayout, null);

				var yourPointsText = inflatedView.FindViewById<TextView>(Resource.Id.success_text_your_points_text_value);

				yourPointsText.Text = _pointsValue.ToString();

				var message1Text = inflatedView.FindViewById<TextView>(Resource.Id.winpoints_message_text1);
				message1Text.Text = _pointsText;

				var okButton = inflatedView.FindViewById<ImageView>(Resource.Id.success_screen_ok_button);



				// When _message is null, the click is only logged, and the dialog is still
				// dismissed.
				okButton.Click += delegate
				{
					if (_message != null)
					{
						_message.OkButtonClicked ();
					} 
					else 
					{
						LpLogger.LOG_E ("Cant find message with id " + Arguments.GetLong ("MESSAGE_ID"));
					}

					this.Dismiss ();
				};

				// Makes the window background transparent, so only the inflated layout is visible.
				Dialog.Window.SetBackgroundDrawable (new ColorDrawable(Color.Transparent));

				return inflatedView;
			}
			catch(System.Exception e)
			{
				LpLogger.LOG_E ("Super error in OnCreateView of SuperPointsDialogFragment ", e);

				// Unlike OnCreate, this does not check Dialog for null.
				Dialog.Cancel ();

				return null;
			}
	    }


		/// <summary>
		/// Shows the dialog on whichever activity SyvoTia.Context currently holds. Nothing
		/// happens if that is not a FragmentActivity.
		/// </summary>
		public void ShowMessage()
		{
			var fragmentActivity = SyvoTia.Context as FragmentActivity;
			if (fragmentActivity != null)
			{
				var ft = fragmentActivity.SupportFragmentManager.BeginTransaction ();
				// Uses the class name as the fragment tag; CommitAllowingStateLoss lets the commit
				// go through even after the activity's state has been saved.
				ft.Add(this, this.Class.Name);
				ft.CommitAllowingStateLoss ();
			}
		}
	}

}
