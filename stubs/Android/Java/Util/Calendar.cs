// Stand-in for the Android host: java.util.Calendar (Gregorian, local time).
using System;

namespace Java.Util
{
    public class Calendar : Java.Lang.Object
    {
        public static Calendar Instance
        {
            get { return new Calendar { Time = new Date(DateTime.Now) }; }
        }

        public Date Time { get; set; }

        // Months count from 0, as in Java.
        public int Get(CalendarField field)
        {
            switch (field)
            {
                case CalendarField.Year:
                    return Time.Value.Year;
                case CalendarField.Month:
                    return Time.Value.Month - 1;
                case CalendarField.DayOfMonth:
                    return Time.Value.Day;
                case CalendarField.HourOfDay:
                    return Time.Value.Hour;
                // Any other field, seconds or day of week among them, gives the minute in this
                // stub, unlike Java's Calendar, where each field number reads its own field.
                default:
                    return Time.Value.Minute;
            }
        }
    }
}
