/*
 * Shows a 24-hour time picker that starts at the hour and minute stored by NewInstance and reports
 * the chosen time to the host activity.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.App;
using Android.Content;

namespace Frontend.Fragments
{
	public class TimePickerFragment : Android.Support.V4.App.DialogFragment
	{
		public static TimePickerFragment NewInstance (int initialHour = 0, int initialMinutes = 0)
		{
			TimePickerFragment timeDialog = new TimePickerFragment ();

			Bundle args = new Bundle ();
			args.PutInt ("TIME_DIALOG_HOUR", initialHour);
			args.PutInt ("TIME_DIALOG_MINUTE", initialMinutes);

			timeDialog.Arguments = args;

			return timeDialog;
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

		}

		public override Dialog OnCreateDialog (Bundle p0)
		{
			// Only a host activity that implements IOnTimeSetListener receives the picked time.
			// Otherwise null is returned and no picker is built.
			if(Activity is TimePickerDialog.IOnTimeSetListener){
				return new TimePickerDialog (Activity, (TimePickerDialog.IOnTimeSetListener)Activity, Arguments.GetInt ("TIME_DIALOG_HOUR"), Arguments.GetInt ("TIME_DIALOG_MINUTE"), true);
			} else {
				return null;
			}
		}
	}
}
