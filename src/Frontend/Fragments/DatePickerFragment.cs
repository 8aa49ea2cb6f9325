/*
 * Dialog fragment that shows a DatePickerDialog opened at the date stored in its arguments. The
 * picked date goes to the hosting activity, which must implement
 * DatePickerDialog.IOnDateSetListener.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using BackendLibrary.Backend.Logger;
using Org.Xml.Sax.Helpers;
using Fragment = Android.Support.V4.App.Fragment;
using DialogFragment = Android.Support.V4.App.DialogFragment;

namespace Frontend.Fragments
{
	public class DatePickerFragment : DialogFragment
	{
		/// <summary>
		/// Month is zero-based, as DatePickerDialog expects: 0 is January and 11 is December.
		/// </summary>
		public static DatePickerFragment NewInstance(int initialYear = 1980, int initialMonth = 0, int initialDay = 1)
		{
			var fragment = new DatePickerFragment();
			
			var bundle = new Bundle();
			bundle.PutInt("DATE_DIALOG_YEAR", initialYear);
			bundle.PutInt("DATE_DIALOG_MONTH", initialMonth);
			bundle.PutInt("DATE_DIALOG_DAY", initialDay);			
			fragment.Arguments = bundle;
			return fragment;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}
        
		public override Dialog OnCreateDialog(Bundle p0)
		{
			try
			{
				// When the activity is not a listener, no dialog is built and null is returned.
				// When reading the arguments throws, the catch builds a dialog with fixed values
				// instead, passing a null listener if the activity doesn't implement the
				// interface.
				if (Activity is DatePickerDialog.IOnDateSetListener)
				{
					return new DatePickerDialog(Activity, Activity as DatePickerDialog.IOnDateSetListener, Arguments.GetInt("DATE_DIALOG_YEAR"), Arguments.GetInt("DATE_DIALOG_MONTH"), Arguments.GetInt("DATE_DIALOG_DAY"));
				}
			}
			catch(Exception)
			{
				return new DatePickerDialog(Activity, Activity as DatePickerDialog.IOnDateSetListener, 1980, 0, 1);
			}
			return null;
		}
	}
}
