// Stand-in for the Android host: android.content.Intent (class-named or action+data intents, typed extras).
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string ExtraText = "android.intent.extra.TEXT";

        private Bundle _extras;

        public Intent()
        {
        }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        internal Type Component { get; private set; }

        internal string Action { get; private set; }

        internal Android.Net.Uri Data { get; private set; }

        internal string Package { get; private set; }

        internal string MimeType { get; private set; }

        internal List<string> Categories { get; } = new List<string>();

        public ActivityFlags Flags { get; private set; }

        public Bundle Extras
        {
            get { return _extras == null ? null : new Bundle(_extras); }
        }

        private Intent Put(string name, object value)
        {
            (_extras ?? (_extras = new Bundle())).Put(name, value);
            return this;
        }

        private T Get<T>(string name, T defaultValue)
        {
            return _extras == null ? defaultValue : _extras.Get(name, defaultValue);
        }

        public Intent AddCategory(string category)
        {
            // A list keeps duplicate categories, unlike Android, which holds the categories as a
            // set.
            Categories.Add(category);
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            // Keeps any MIME type set earlier, unlike Android, whose setData clears it.
            Data = data;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent SetType(string type)
        {
            // Keeps any data set earlier, unlike Android, whose setType clears it.
            MimeType = type;
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            return Put(name, value);
        }

        public Intent PutExtra(string name, byte[] value)
        {
            return Put(name, value);
        }

        public Intent PutExtra(string name, double value)
        {
            return Put(name, value);
        }

        public Intent PutExtra(string name, int value)
        {
            return Put(name, value);
        }

        public Intent PutExtra(string name, string value)
        {
            return Put(name, value);
        }

        public Intent PutStringArrayListExtra(string name, IList<string> value)
        {
            return Put(name, value);
        }

        public bool GetBooleanExtra(string name, bool defaultValue)
        {
            return Get(name, defaultValue);
        }

        public byte[] GetByteArrayExtra(string name)
        {
            return Get<byte[]>(name, null);
        }

        public double GetDoubleExtra(string name, double defaultValue)
        {
            return Get(name, defaultValue);
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            return Get(name, defaultValue);
        }

        public string GetStringExtra(string name)
        {
            return Get<string>(name, null);
        }

        public IList<string> GetStringArrayListExtra(string name)
        {
            return Get<IList<string>>(name, null);
        }

        public void RemoveExtra(string name)
        {
            _extras?.Remove(name);
        }

        public override string ToString()
        {
            return "Intent { " + (Action != null ? "act=" + Action + " " : "") + (Data != null ? "dat=" + Data + " " : "")
                + (Flags != 0 ? "flg=0x" + ((int)Flags).ToString("x") + " " : "") + (Component != null ? "cmp=" + Component.FullName + " " : "")
                + (_extras != null ? "(has extras) " : "") + "}";
        }
    }
}
