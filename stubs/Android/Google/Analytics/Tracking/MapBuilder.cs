// Stand-in for Google Analytics v3 (Google.Analytics.Tracking): builds one hit as field names and values.
using System.Collections.Generic;

namespace Google.Analytics.Tracking
{
    public class MapBuilder
    {
        private readonly Dictionary<string, string> _fields = new Dictionary<string, string>();

        // A null value sends the event without one.
        public static MapBuilder CreateEvent(string category, string action, string label, Java.Lang.Long value)
        {
            var builder = new MapBuilder();
            builder._fields["&t"] = "event";
            builder._fields["&ec"] = category;
            builder._fields["&ea"] = action;
            builder._fields["&el"] = label;
            if (value != null)
            {
                builder._fields["&ev"] = value.ToString();
            }
            return builder;
        }

        public static MapBuilder CreateAppView()
        {
            var builder = new MapBuilder();
            builder._fields["&t"] = "appview";
            return builder;
        }

        public IDictionary<string, string> Build()
        {
            return new Dictionary<string, string>(_fields);
        }
    }
}
