// Stand-in for the phone: starts the launcher activity, prints the screen as text and carries out the Device commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Gms.Maps;
using Android.OS;
using Android.Support.V4.View;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using PushSharp.Client;
using DiagnosticListener = System.Diagnostics.DiagnosticListener;

namespace Device
{
    public class Phone
    {
        private readonly Dictionary<string, View> _names = new Dictionary<string, View>();
        private readonly List<string> _errors = new List<string>();
        // HTTP requests of the app that have no answer yet.
        private static int _requests;
        private Assembly _app;
        private Type _launcher;
        private int _unnamed;

        static Phone()
        {
            DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                {
                    listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                    {
                        if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                        {
                            Interlocked.Increment(ref _requests);
                        }
                        else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                        {
                            Interlocked.Decrement(ref _requests);
                        }
                    }));
                }
            }));
        }

        // Starts the app as the launcher would and gives its push service a token.
        public string Start()
        {
            _app = Assembly.Load("Frontend");
            _launcher = _app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Host.StartActivity(new Intent(Host.Application, _launcher));
            Settle();
            PushHandlerServiceBase.Register(AppContext());
            return Finish();
        }

        // Carries out one command and returns the screen after it.
        public string Run(string command)
        {
            string[] words = command.Trim().Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            string id = rest.Split(' ')[0];
            string arg = rest.Contains(" ") ? rest.Substring(rest.IndexOf(' ') + 1) : "";
            switch (words[0])
            {
                case "tap":
                    Looper.MainLooper.Invoke(() => Tap(id));
                    break;
                case "type":
                    Looper.MainLooper.Invoke(() => TypeText(id, arg));
                    break;
                case "pick":
                    int row;
                    if (int.TryParse(arg, out row))
                    {
                        Looper.MainLooper.Invoke(() => Pick(id, row));
                    }
                    else
                    {
                        _errors.Add("device: pick needs a row number");
                    }
                    break;
                case "button":
                    Looper.MainLooper.Invoke(() => PressButton(rest));
                    break;
                case "back":
                    Looper.MainLooper.Invoke(Back);
                    break;
                case "push":
                    PushHandlerServiceBase.Deliver(AppContext(), rest);
                    break;
                case "start":
                    StartScreen(rest);
                    break;
                case "wait":
                    // Queued work is also a request that waits for the server's answer.
                    long deadline = System.Environment.TickCount64 + 60000;
                    while (Looper.MainLooper.WaitIdle(1000, 5000, 60000) && Volatile.Read(ref _requests) > 0 && System.Environment.TickCount64 < deadline)
                    {
                        Thread.Sleep(50);
                    }
                    break;
                default:
                    _errors.Add("device: unknown command " + words[0]);
                    break;
            }
            return Finish();
        }

        private Context AppContext()
        {
            Context context = null;
            Looper.MainLooper.Invoke(() => context = Host.Top);
            // With no activity on top, push work gets a launcher activity made only by its
            // constructor, so its OnCreate never runs and it is never shown, unlike Android, which
            // creates activities itself and runs their lifecycle.
            return context ?? (Context)Activator.CreateInstance(_launcher);
        }

        private static void Settle()
        {
            Looper.MainLooper.WaitIdle(200, 200, 10000);
        }

        private string Finish()
        {
            Settle();
            var text = new StringBuilder();
            Looper.MainLooper.Invoke(() => Describe(text));
            lock (Host.Notifications)
            {
                foreach (Notification notification in Host.Notifications.Values)
                {
                    text.AppendLine("notification: " + notification.Title + ": " + notification.Text + " (tap notification)");
                }
            }
            foreach (string line in Host.TakeLines().Concat(_errors))
            {
                text.AppendLine(line);
            }
            _errors.Clear();
            return text.ToString().TrimEnd();
        }

        private static IEnumerable<Dialog> Dialogs()
        {
            return Host.Dialogs.Where(d => d.OwnerActivity == null || d.OwnerActivity == Host.Top).ToList();
        }

        // The whole screen: the top activity's views, then its dialogs; it also names the views for the commands.
        private void Describe(StringBuilder text)
        {
            _names.Clear();
            _unnamed = 0;
            Activity top = Host.Top;
            text.AppendLine("== " + (top == null ? "no activity" : top.GetType().FullName) + " ==");
            Describe(top?.Window.Content, 1, text);
            foreach (Dialog dialog in Dialogs())
            {
                var alert = dialog as AlertDialog;
                text.AppendLine("dialog" + (alert?.Title != null ? " " + Quote(alert.Title) : "") + (dialog.Cancelable ? "" : " (not cancelable)"));
                if (alert?.Message != null)
                {
                    text.AppendLine("  message " + Quote(alert.Message));
                }
                Describe(dialog.Window.Content, 1, text);
                if (alert?.Items != null)
                {
                    text.AppendLine("  items: " + string.Join(" ", alert.Items.Select((item, i) => "[" + i + " " + Quote(item) + "]")));
                }
                if (alert != null && alert.Buttons.Count > 0)
                {
                    text.AppendLine("  buttons: " + string.Join(" ", alert.Buttons.Values.Reverse().Select(b => "[" + b.Text + (b.Enabled ? "" : " (disabled)") + "]")));
                }
            }
        }

        private void Describe(View view, int depth, StringBuilder text)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return;
            }
            string line = Line(view);
            if (line != null)
            {
                string name = view.Id != 0 ? Resources.Name("Id", view.Id) : null;
                name = name ?? "#" + ++_unnamed;
                // The 2nd, 3rd... view with the same id is named id.2, id.3...
                for (int n = 2; _names.ContainsKey(name); n++)
                {
                    name = Resources.Name("Id", view.Id) + "." + n;
                }
                _names[name] = view;
                text.Append(' ', depth * 2).AppendLine(name + " " + line);
                depth++;
            }
            var map = view as MapView;
            if (map != null)
            {
                for (int i = 0; i < map.Map.Markers.Count; i++)
                {
                    text.Append(' ', depth * 2).AppendLine("marker " + i + ": " + Quote(map.Map.Markers[i].Title));
                }
                if (map.Map.InfoWindowMarker != null)
                {
                    text.Append(' ', depth * 2).AppendLine("info window " + Quote(map.Map.InfoWindowMarker.Title));
                    Describe(map.Map.InfoWindow, depth + 1, text);
                }
            }
            var group = view as ViewGroup;
            for (int i = 0; group != null && i < group.ChildCount; i++)
            {
                if (group is AdapterView)
                {
                    text.Append(' ', depth * 2).AppendLine("row " + i);
                }
                Describe(group.GetChildAt(i), group is AdapterView ? depth + 1 : depth, text);
            }
        }

        // One view's line, or null for a view that shows nothing of its own.
        private static string Line(View view)
        {
            var parts = new List<string> { view.GetType().Name };
            bool show = view.HasClick;
            var textView = view as TextView;
            if (textView != null)
            {
                if (textView.Text.Length > 0)
                {
                    parts.Add(Quote(textView.Text));
                }
                else if (view is EditText && textView.Hint != null)
                {
                    parts.Add("hint " + Quote(textView.Hint));
                }
                var compound = view as CompoundButton;
                if (compound != null)
                {
                    parts.Add(compound.Checked ? "checked" : "unchecked");
                }
                if (textView.MovementMethod is LinkMovementMethod && textView.Spans.Any(s => s.What is ClickableSpan))
                {
                    parts.Add("links " + string.Join(" ", textView.Spans.Where(s => s.What is ClickableSpan).Select((s, i) => "[" + i + " " + Quote(textView.Text.Substring(s.Start, s.End - s.Start)) + "]")));
                }
                show = view.Id != 0 || textView.Text.Length > 0 || view.HasClick || view is EditText || compound != null;
            }
            else if (view is ImageView)
            {
                show = show || view.Id != 0;
                if (((ImageView)view).Image != null)
                {
                    parts.Add("(image)");
                }
            }
            else if (view is RatingBar)
            {
                show = true;
                parts.Add("rating " + ((RatingBar)view).Rating.ToString(CultureInfo.InvariantCulture));
            }
            else if (view is ProgressBar)
            {
                show = view.Id != 0;
                parts.Add("progress " + ((ProgressBar)view).Progress);
            }
            else if (view is DatePicker)
            {
                var date = (DatePicker)view;
                show = true;
                parts.Add(date.Year + "-" + (date.Month + 1).ToString("00") + "-" + date.DayOfMonth.ToString("00"));
            }
            else if (view is TimePicker)
            {
                show = true;
                parts.Add(((TimePicker)view).Hour + ":" + ((TimePicker)view).Minute.ToString("00"));
            }
            else if (view is Spinner)
            {
                var spinner = (Spinner)view;
                show = true;
                parts.Add(spinner.SelectedItem == null ? "(empty)" : Quote(spinner.SelectedItem.ToString()));
                parts.Add("items " + string.Join(" ", Enumerable.Range(0, spinner.Adapter?.Count ?? 0).Select(i => "[" + i + " " + Quote(spinner.Adapter.GetItem(i)?.ToString()) + "]")));
            }
            else if (view is AdapterView)
            {
                show = true;
                parts.Add("(" + ((AdapterView)view).ChildCount + " rows)");
            }
            else if (view is ViewPager)
            {
                var pager = (ViewPager)view;
                show = true;
                parts.Add("page " + pager.CurrentItem + " of " + (pager.Adapter?.Count ?? 0));
            }
            else if (view is WebView)
            {
                var web = (WebView)view;
                show = true;
                parts.Add("url " + Quote(web.Url));
                if (web.Html != null)
                {
                    parts.Add(Quote(web.Title != web.Url && web.Title != null ? web.Title : Html.FromHtml(web.Html).ToString().Trim()));
                }
            }
            else if (view is MapView)
            {
                show = true;
            }
            if (!view.Enabled)
            {
                parts.Add("(disabled)");
            }
            if (view.BackgroundResource != 0)
            {
                parts.Add("background " + Resources.Name("Drawable", view.BackgroundResource));
            }
            return show ? string.Join(" ", parts) : null;
        }

        private static string Quote(string text)
        {
            text = (text ?? "").Replace("\r", "").Replace("\n", "\\n");
            return "\"" + (text.Length > 200 ? text.Substring(0, 200) + "..." : text) + "\"";
        }

        private View Resolve(string name)
        {
            Describe(new StringBuilder());
            View view;
            if (!_names.TryGetValue(name, out view))
            {
                int id = Resources.Value("Id", name);
                view = id == 0 ? null : new[] { Host.Top?.Window.Content }.Concat(Dialogs().Select(d => d.Window.Content)).Select(v => v?.FindViewById(id)).FirstOrDefault(v => v != null);
            }
            View root = view;
            for (View v = view; v != null; v = v.ParentGroup)
            {
                if (v.Visibility != ViewStates.Visible)
                {
                    _errors.Add("device: " + name + " is not shown");
                    return null;
                }
                root = v;
            }
            // A dialog is modal: only its own views take taps.
            Dialog dialog = Dialogs().LastOrDefault();
            if (view != null && dialog != null && root != dialog.Window.Content)
            {
                _errors.Add("device: " + name + " is behind a dialog");
                return null;
            }
            if (view == null)
            {
                _errors.Add("device: no view " + name);
            }
            return view;
        }

        // A tap reaches the view, else its nearest clickable parent, else the list row it is in.
        private void Tap(string name)
        {
            if (name == "notification")
            {
                OpenNotification();
                return;
            }
            View view = Resolve(name);
            if (view == null)
            {
                return;
            }
            if (!view.Enabled)
            {
                _errors.Add("device: " + name + " is disabled");
                return;
            }
            var map = view as MapView;
            if (map != null && map.Map.InfoWindowMarker != null)
            {
                map.Map.TapInfoWindow();
                return;
            }
            if (view is EditText && Host.Focus != view)
            {
                view.RequestFocus();
                return;
            }
            for (View v = view; v != null; v = v.ParentGroup)
            {
                if (v.HasClick || v is CompoundButton)
                {
                    v.PerformClick();
                    return;
                }
                var list = v.ParentGroup as AdapterView;
                if (list != null)
                {
                    list.ClickRow(list.Children.IndexOf(v));
                    return;
                }
            }
        }

        private void OpenNotification()
        {
            Notification notification;
            lock (Host.Notifications)
            {
                // Only the last entry of the notification list can be opened, unlike a phone's
                // notification shade, where any shown notification can be tapped.
                var entry = Host.Notifications.LastOrDefault();
                notification = entry.Value;
                if (notification != null && (notification.Flags & NotificationFlags.AutoCancel) != 0)
                {
                    Host.Notifications.Remove(entry.Key);
                }
            }
            if (notification?.ContentIntent == null)
            {
                _errors.Add("device: no notification");
                return;
            }
            Host.StartActivity(notification.ContentIntent.Intent);
        }

        private void TypeText(string name, string text)
        {
            View view = Resolve(name);
            string[] parts = text.Split('-', '.', ':');
            int[] numbers = parts.Select(p => int.TryParse(p, out int n) ? n : -1).ToArray();
            if (view is DatePicker && numbers.Length == 3 && numbers.All(n => n >= 0))
            {
                bool yearFirst = parts[0].Length == 4;
                ((DatePicker)view).UpdateDate(yearFirst ? numbers[0] : numbers[2], numbers[1] - 1, yearFirst ? numbers[2] : numbers[0]);
            }
            else if (view is TimePicker && numbers.Length == 2 && numbers.All(n => n >= 0))
            {
                ((TimePicker)view).Hour = numbers[0];
                ((TimePicker)view).Minute = numbers[1];
            }
            else if (view is RatingBar && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float rating))
            {
                ((RatingBar)view).Rating = rating;
            }
            else if (view is EditText && view.Enabled)
            {
                // The whole text replaces the field's content in one assignment, unlike typing on
                // a device, where the keyboard changes it one key at a time and can add to what is
                // already there.
                view.RequestFocus();
                ((TextView)view).Text = text;
            }
            else if (view != null)
            {
                _errors.Add("device: cannot type " + Quote(text) + " into " + name);
            }
        }

        private void Pick(string name, int row)
        {
            View view = name == "dialog" ? null : Resolve(name);
            var alert = name == "dialog" ? Dialogs().LastOrDefault() as AlertDialog : null;
            var list = view as AdapterView;
            var spinner = view as Spinner;
            var pager = view as ViewPager;
            var map = view as MapView;
            var links = (view as TextView)?.Spans.Where(s => s.What is ClickableSpan).ToList();
            if (alert?.Items != null && row >= 0 && row < alert.Items.Length)
            {
                alert.ClickItem(row);
            }
            else if (spinner != null && row >= 0 && row < (spinner.Adapter?.Count ?? 0) || list != null && !(list is Spinner) && row >= 0 && row < list.ChildCount)
            {
                list.ClickRow(row);
            }
            else if (pager != null && row >= 0 && row < (pager.Adapter?.Count ?? 0))
            {
                pager.CurrentItem = row;
            }
            else if (map != null && row >= 0 && row < map.Map.Markers.Count)
            {
                map.Map.TapMarker(map.Map.Markers[row]);
            }
            else if (links != null && row >= 0 && row < links.Count)
            {
                ((ClickableSpan)links[row].What).OnClick(view);
            }
            else if (view != null || alert != null)
            {
                _errors.Add("device: " + name + " has no row " + row);
            }
        }

        private void PressButton(string text)
        {
            foreach (AlertDialog alert in Dialogs().OfType<AlertDialog>().Reverse())
            {
                Button button = alert.Buttons.Values.FirstOrDefault(b => string.Equals(b.Text, text, StringComparison.OrdinalIgnoreCase));
                int item = alert.Items == null ? -1 : Array.FindIndex(alert.Items, i => string.Equals(i, text, StringComparison.OrdinalIgnoreCase));
                if (button != null && !button.Enabled)
                {
                    _errors.Add("device: button " + text + " is disabled");
                    return;
                }
                if (button != null)
                {
                    button.PerformClick();
                    return;
                }
                if (item >= 0)
                {
                    alert.ClickItem(item);
                    return;
                }
            }
            _errors.Add("device: no button " + text);
        }

        // Back closes a cancelable dialog first, else goes to the top activity.
        private void Back()
        {
            Dialog dialog = Dialogs().LastOrDefault();
            if (dialog != null)
            {
                if (dialog.Cancelable)
                {
                    dialog.Cancel();
                }
                return;
            }
            if (Host.Top == null)
            {
                _errors.Add("device: the app is not running");
                return;
            }
            Host.Top.OnBackPressed();
        }

        // As am start: the activity class by name or full name.
        private void StartScreen(string name)
        {
            Type type = _app.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && (t.Name == name || t.FullName == name));
            if (type == null)
            {
                _errors.Add("device: no activity " + name);
                return;
            }
            Host.StartActivity(new Intent(Host.Application, type));
        }
    }

    internal class Observer<T> : IObserver<T>
    {
        private readonly Action<T> _next;

        public Observer(Action<T> next)
        {
            _next = next;
        }

        public void OnNext(T value)
        {
            _next(value);
        }

        public void OnError(Exception error)
        {
        }

        public void OnCompleted()
        {
        }
    }
}
