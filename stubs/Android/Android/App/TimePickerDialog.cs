// Stand-in for the Android host: android.app.TimePickerDialog; the Device sets its picker and presses OK.
using Android.Content;
using Android.Widget;

namespace Android.App
{
    public class TimePickerDialog : AlertDialog
    {
        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            // is24HourView is ignored here, unlike Android, which picks a 12- or 24-hour picker
            // from it.
            var picker = new TimePicker(context) { Hour = hourOfDay, Minute = minute };
            SetContentView(picker);
            SetButton((int)DialogButtonType.Positive, "OK", (sender, e) => listener?.OnTimeSet(picker, picker.Hour, picker.Minute));
            SetButton((int)DialogButtonType.Negative, "Cancel", null);
        }

        public interface IOnTimeSetListener
        {
            void OnTimeSet(TimePicker view, int hourOfDay, int minute);
        }
    }
}
