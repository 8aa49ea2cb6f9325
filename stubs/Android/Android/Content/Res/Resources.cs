// Stand-in for the Android host: android.content.res.Resources over the app's Resources folder and Frontend.Resource ids.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal const float Density = 1.5f;

        private static Dictionary<string, Dictionary<int, string>> _names;
        private static Dictionary<string, string> _values;

        internal static readonly Resources Instance = new Resources();

        internal static string Dir
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public DisplayMetrics DisplayMetrics
        {
            get { return new DisplayMetrics(); }
        }

        // Name of a generated resource id, e.g. ("Id", 0x7f...) -> "progress_bar".
        internal static string Name(string kind, int value)
        {
            if (_names == null)
            {
                var names = new Dictionary<string, Dictionary<int, string>>();
                Type resource = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("Frontend.Resource")).FirstOrDefault(t => t != null);
                foreach (Type nested in resource?.GetNestedTypes() ?? new Type[0])
                {
                    var map = names[nested.Name] = new Dictionary<int, string>();
                    foreach (FieldInfo field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    {
                        map[(int)field.GetValue(null)] = field.Name;
                    }
                }
                _names = names;
            }
            Dictionary<int, string> kindNames;
            string name;
            return _names.TryGetValue(kind, out kindNames) && kindNames.TryGetValue(value, out name) ? name : null;
        }

        internal static int Value(string kind, string name)
        {
            Name(kind, 0);
            Dictionary<int, string> kindNames;
            return _names.TryGetValue(kind, out kindNames) ? kindNames.FirstOrDefault(p => p.Value == name).Key : 0;
        }

        // Text of a values/*.xml entry such as <color name="x">, following @kind/name references.
        private static string ValueText(string kind, int id)
        {
            if (_values == null)
            {
                var values = new Dictionary<string, string>();
                string dir = System.IO.Path.Combine(Dir, "values");
                foreach (string file in Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml") : new string[0])
                {
                    foreach (XElement e in XDocument.Load(file).Root.Elements().Where(e => e.Attribute("name") != null))
                    {
                        values[e.Name.LocalName + "/" + (string)e.Attribute("name")] = e.Value.Trim();
                    }
                }
                _values = values;
            }
            string text;
            _values.TryGetValue(kind + "/" + Name(kind == "dimen" ? "Dimension" : "Color", id), out text);
            while (text != null && text.StartsWith("@"))
            {
                _values.TryGetValue(text.Substring(1), out text);
            }
            return text;
        }

        public Color GetColor(int id)
        {
            // An unknown id gives black here, unlike Android, which throws
            // Resources.NotFoundException.
            string text = ValueText("color", id) ?? "#000000";
            uint argb = uint.Parse(text.Substring(1), NumberStyles.HexNumber);
            int digits = text.Length - 1;
            if (digits <= 4)
            {
                uint expanded = 0;
                for (int i = digits - 1; i >= 0; i--)
                {
                    uint nibble = (argb >> (i * 4)) & 0xF;
                    expanded = expanded << 8 | nibble << 4 | nibble;
                }
                argb = expanded;
            }
            return new Color((int)(digits == 3 || digits == 6 ? argb | 0xFF000000 : argb));
        }

        public int GetDimensionPixelSize(int id)
        {
            string text = ValueText("dimen", id) ?? "0dp";
            string number = new string(text.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            float value = float.Parse(number, CultureInfo.InvariantCulture);
            // Every unit but px is scaled as dp, unlike Android, which converts sp, pt, in and mm
            // each its own way; an unknown id gives 0 instead of Android's
            // Resources.NotFoundException.
            return (int)Math.Round(text.EndsWith("px") ? value : value * Density);
        }

        public Drawable GetDrawable(int id)
        {
            string file = System.IO.Path.Combine(Dir, "drawable", Name("Drawable", id) + ".png");
            Bitmap bitmap = File.Exists(file) ? BitmapFactory.DecodeByteArray(File.ReadAllBytes(file), 0, (int)new FileInfo(file).Length) : null;
            // A missing image gives a transparent drawable, unlike Android, which throws
            // Resources.NotFoundException.
            return bitmap != null ? new BitmapDrawable(bitmap) : (Drawable)new ColorDrawable(Color.Transparent);
        }
    }
}
