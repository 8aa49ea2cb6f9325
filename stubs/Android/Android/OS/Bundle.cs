// Stand-in for the Android host: android.os.Bundle (typed getters give the default for a missing key or another type).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values;

        public Bundle()
        {
            _values = new Dictionary<string, object>();
        }

        internal Bundle(Bundle other)
        {
            _values = new Dictionary<string, object>(other._values);
        }

        public bool IsEmpty
        {
            get { return _values.Count == 0; }
        }

        public bool ContainsKey(string key)
        {
            return _values.ContainsKey(key);
        }

        public ICollection<string> KeySet()
        {
            return _values.Keys;
        }

        public Java.Lang.Object Get(string key)
        {
            object value;
            if (!_values.TryGetValue(key, out value) || value == null)
            {
                return null;
            }
            // A stored value that is not a Java object comes back as a Java.Lang.String of its
            // text, with booleans in lower case, where Xamarin gives a boxed Java.Lang.Integer,
            // Long or Boolean.
            return value as Java.Lang.Object ?? new Java.Lang.String(value is bool ? value.ToString().ToLowerInvariant() : Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        internal T Get<T>(string key, T defaultValue)
        {
            object value;
            return _values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        internal void Put(string key, object value)
        {
            _values[key] = value;
        }

        internal void Remove(string key)
        {
            _values.Remove(key);
        }

        public Bundle GetBundle(string key)
        {
            return Get<Bundle>(key, null);
        }

        public byte[] GetByteArray(string key)
        {
            return Get<byte[]>(key, null);
        }

        public int GetInt(string key)
        {
            return Get(key, 0);
        }

        public long GetLong(string key)
        {
            return Get(key, 0L);
        }

        public string GetString(string key)
        {
            return Get<string>(key, null);
        }

        public void PutBundle(string key, Bundle value)
        {
            Put(key, value);
        }

        public void PutInt(string key, int value)
        {
            Put(key, value);
        }

        public void PutLong(string key, long value)
        {
            Put(key, value);
        }

        public void PutString(string key, string value)
        {
            Put(key, value);
        }
    }
}
