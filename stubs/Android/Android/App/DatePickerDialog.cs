// Stand-in for the Android host: android.app.DatePickerDialog; the Device sets its picker and presses OK.
using Android.Content;
using Android.Widget;

namespace Android.App
{
    public class DatePickerDialog : AlertDialog
    {
        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            var picker = new DatePicker(context);
            picker.UpdateDate(year, monthOfYear, dayOfMonth);
            SetContentView(picker);
            // Fixed English labels here; Android uses the system's localized OK and Cancel
            // strings.
            SetButton((int)DialogButtonType.Positive, "OK", (sender, e) => listener?.OnDateSet(picker, picker.Year, picker.Month, picker.DayOfMonth));
            SetButton((int)DialogButtonType.Negative, "Cancel", null);
        }

        public interface IOnDateSetListener
        {
            void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth);
        }
    }
}
