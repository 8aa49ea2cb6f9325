// Stand-in for Google Analytics v3 (Google.Analytics.Tracking): the tracker keeps every hit it is sent.
using System.Collections.Generic;

namespace Google.Analytics.Tracking
{
    public class Tracker
    {
        private readonly Dictionary<string, string> _set = new Dictionary<string, string>();

        public List<IDictionary<string, string>> Sent { get; } = new List<IDictionary<string, string>>();

        public void Set(string key, string value)
        {
            _set[key] = value;
        }

        // Fields set on the tracker go with every later hit, as in Google Analytics.
        public void Send(IDictionary<string, string> parameters)
        {
            var hit = new Dictionary<string, string>(_set);
            foreach (var field in parameters)
            {
                hit[field.Key] = field.Value;
            }
            lock (Sent)
            {
                Sent.Add(hit);
            }
        }
    }
}
