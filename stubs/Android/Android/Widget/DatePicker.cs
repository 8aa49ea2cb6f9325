// Stand-in for the Android host: android.widget.DatePicker; the Device types a date (yyyy-MM-dd or d.M.yyyy) into it.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class DatePicker : View
    {
        public DatePicker(Context context) : base(context)
        {
        }

        internal int Year { get; private set; }

        internal int Month { get; private set; }

        internal int DayOfMonth { get; private set; }

        internal void UpdateDate(int year, int month, int dayOfMonth)
        {
            Year = year;
            Month = month;
            DayOfMonth = dayOfMonth;
        }
    }
}
