// Stand-in for the Android host: android.view.LayoutInflater over Resources/layout/<name>.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Text;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();
        private static readonly Dictionary<string, InputTypes> InputTypeNames = new Dictionary<string, InputTypes>
        {
            { "text", InputTypes.ClassText },
            { "textPassword", InputTypes.ClassText | InputTypes.TextVariationPassword },
            { "textEmailAddress", InputTypes.ClassText | InputTypes.TextVariationEmailAddress },
            { "number", InputTypes.ClassNumber },
            { "phone", InputTypes.ClassPhone }
        };

        private readonly Context _context;

        internal LayoutInflater(Context context)
        {
            _context = context;
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            // Layouts are read here as XML text from the resource folder, not compiled resources;
            // when attachToRoot is false, root goes unused, while Android still takes layout
            // parameters from it.
            View view = Create(Load("@layout/" + Resources.Name("Layout", resource)).Root);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        private static XDocument Load(string layout)
        {
            return XDocument.Load(Path.Combine(Resources.Dir, "layout", layout.Substring("@layout/".Length) + ".xml"));
        }

        private View Create(XElement element)
        {
            if (element.Name.LocalName == "include")
            {
                View included = Create(Load((string)element.Attribute("layout")).Root);
                Apply(included, element);
                return included;
            }
            var view = (View)Activator.CreateInstance(ViewType(element), _context);
            Apply(view, element);
            var group = view as ViewGroup;
            foreach (XElement child in group != null ? element.Elements() : Enumerable.Empty<XElement>())
            {
                group.AddView(Create(child));
            }
            return view;
        }

        // A short name is a widget, view or web view class, a dotted name a class full name; other layouts are linear.
        private static Type ViewType(XElement element)
        {
            string name = element.Name.LocalName;
            Type type;
            lock (Types)
            {
                if (!Types.TryGetValue(name, out type))
                {
                    string[] names = name.Contains(".") ? new[] { name } : new[] { "Android.Widget." + name, "Android.Views." + name, "Android.Webkit." + name };
                    type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !a.FullName.StartsWith("System")).SelectMany(a => a.GetExportedTypes())
                        .FirstOrDefault(t => typeof(View).IsAssignableFrom(t) && names.Any(n => string.Equals(n, t.FullName, StringComparison.OrdinalIgnoreCase)));
                    Types[name] = type;
                }
            }
            // An unknown tag falls back to LinearLayout in this stub; Android fails the inflation
            // with an InflateException.
            return type ?? typeof(LinearLayout);
        }

        private static void Apply(View view, XElement element)
        {
            string id = (string)element.Attribute(AndroidNs + "id");
            if (id != null)
            {
                view.Id = Resources.Value("Id", id.Substring(id.IndexOf('/') + 1));
            }
            switch ((string)element.Attribute(AndroidNs + "visibility"))
            {
                case "invisible":
                    view.Visibility = ViewStates.Invisible;
                    break;
                case "gone":
                    view.Visibility = ViewStates.Gone;
                    break;
            }
            if ((string)element.Attribute(AndroidNs + "enabled") == "false")
            {
                view.Enabled = false;
            }
            string width = (string)element.Attribute(AndroidNs + "layout_width");
            string height = (string)element.Attribute(AndroidNs + "layout_height");
            if (width != null || height != null)
            {
                view.LayoutParameters = new ViewGroup.MarginLayoutParams(Size(width), Size(height));
            }
            var textView = view as TextView;
            if (textView == null)
            {
                return;
            }
            string text = (string)element.Attribute(AndroidNs + "text");
            // References such as @string are skipped here rather than resolved, as Android would
            // resolve them.
            if (text != null && !text.StartsWith("@"))
            {
                textView.Text = text;
            }
            string hint = (string)element.Attribute(AndroidNs + "hint");
            if (hint != null && !hint.StartsWith("@"))
            {
                textView.Hint = hint;
            }
            string inputType = (string)element.Attribute(AndroidNs + "inputType");
            if (inputType != null)
            {
                textView.InputType = inputType.Split('|').Aggregate(InputTypes.Null, (all, part) => all | (InputTypeNames.TryGetValue(part, out var value) ? value : InputTypes.ClassText));
            }
            var compound = view as CompoundButton;
            if (compound != null && (string)element.Attribute(AndroidNs + "checked") == "true")
            {
                compound.Checked = true;
            }
        }

        private static int Size(string size)
        {
            switch (size)
            {
                case null:
                case "wrap_content":
                    return ViewGroup.LayoutParams.WrapContent;
                case "match_parent":
                case "fill_parent":
                    return ViewGroup.LayoutParams.MatchParent;
            }
            string number = new string(size.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray());
            float value = number.Length == 0 ? 0 : float.Parse(number, System.Globalization.CultureInfo.InvariantCulture);
            // Every unit but px is scaled by density as dp is; Android scales pt, in and mm by the
            // screen's physical dpi.
            return (int)Math.Round(size.EndsWith("px") ? value : value * Resources.Density);
        }
    }
}
