// Stand-in for the Android host: in-memory shared preferences of one name.
using System.Collections.Generic;

namespace Android.Content
{
    internal class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        private static readonly Dictionary<string, SharedPreferences> All = new Dictionary<string, SharedPreferences>();
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        internal static SharedPreferences Get(string name)
        {
            lock (All)
            {
                SharedPreferences prefs;
                if (!All.TryGetValue(name, out prefs))
                {
                    All[name] = prefs = new SharedPreferences();
                }
                return prefs;
            }
        }

        public ISharedPreferencesEditor Edit()
        {
            return this;
        }

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            lock (_values)
            {
                // Writes at once, unlike Android, whose editor holds changes until Commit or
                // Apply.
                _values[key] = value;
            }
            return this;
        }

        public bool Commit()
        {
            return true;
        }
    }
}
