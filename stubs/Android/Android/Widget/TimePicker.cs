// Stand-in for the Android host: android.widget.TimePicker; the Device types a time (H:mm) into it.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class TimePicker : View
    {
        public TimePicker(Context context) : base(context)
        {
        }

        internal int Hour { get; set; }

        internal int Minute { get; set; }
    }
}
