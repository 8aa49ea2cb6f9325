// Stand-in for the Android host: android.webkit.WebView; http(s) pages are fetched, no script runs but the HTMLOUT call.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Webkit
{
    public class WebView : View
    {
        private static readonly HttpClient Http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() });

        private readonly Dictionary<string, Java.Lang.Object> _interfaces = new Dictionary<string, Java.Lang.Object>();
        private WebViewClient _client;
        private int _load;

        public WebView(Context context) : base(context)
        {
        }

        internal string Html { get; private set; }

        public WebSettings Settings { get; } = new WebSettings();

        public string Url { get; private set; }

        public string Title { get; private set; }

        public void SetWebViewClient(WebViewClient client)
        {
            _client = client;
        }

        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName)
        {
            _interfaces[interfaceName] = obj;
        }

        /// <summary>
        /// Nothing is cleared in this stub; Android drops the cached pages.
        /// </summary>
        public void ClearCache(bool includeDiskFiles)
        {
        }

        /// <summary>
        /// mimeType, encoding and historyUrl are ignored here and data is kept as given; Android
        /// renders by the MIME type.
        /// </summary>
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            int load = ++_load;
            Url = baseUrl;
            Looper.MainLooper.Post(() => Finish(load, baseUrl, data), 0);
        }

        public void LoadUrl(string url)
        {
            // Only the println form is understood here; any other javascript: URL does nothing,
            // where Android would run the script.
            if (url.StartsWith("javascript:"))
            {
                RunHtmlOut(url);
                return;
            }
            int load = ++_load;
            Url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                System.Threading.Tasks.Task.Run(() => Fetch(url, load));
            }
            else
            {
                Looper.MainLooper.Post(() => Finish(load, url, ""), 0);
            }
        }

        // Follows redirects itself, asking the client first about each new address.
        private void Fetch(string url, int load)
        {
            for (int hops = 0; hops < 20; hops++)
            {
                string html;
                try
                {
                    using (HttpResponseMessage response = Http.GetAsync(url).Result)
                    {
                        int status = (int)response.StatusCode;
                        if (status >= 300 && status < 400 && response.Headers.Location != null)
                        {
                            string next = new Uri(new Uri(url), response.Headers.Location).ToString();
                            bool overridden = true;
                            Looper.MainLooper.Invoke(() =>
                            {
                                overridden = load != _load || (_client != null && _client.ShouldOverrideUrlLoading(this, next));
                                if (!overridden)
                                {
                                    Url = next;
                                }
                            });
                            if (overridden)
                            {
                                return;
                            }
                            url = next;
                            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
                            {
                                break;
                            }
                            continue;
                        }
                        html = response.Content.ReadAsStringAsync().Result;
                    }
                }
                catch (Exception)
                {
                    // A failed fetch finishes as an empty page here; Android reports it through
                    // the client's onReceivedError.
                    html = "";
                }
                Looper.MainLooper.Post(() => Finish(load, url, html), 0);
                return;
            }
            Looper.MainLooper.Post(() => Finish(load, url, ""), 0);
        }

        private void Finish(int load, string url, string html)
        {
            if (load != _load)
            {
                return;
            }
            Url = url;
            Html = html;
            Match title = Regex.Match(html ?? "", "<title[^>]*>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            Title = title.Success ? WebUtility.HtmlDecode(title.Groups[1].Value.Trim()) : url;
            _client?.OnPageFinished(this, url);
        }

        // javascript:window.NAME.println('a'+document.getElementsByTagName('html')[0].innerHTML+'b');
        private void RunHtmlOut(string script)
        {
            Match call = Regex.Match(script, @"^javascript:window\.(\w+)\.println\((.*)\);?$", RegexOptions.Singleline);
            Java.Lang.Object target;
            if (!call.Success || !_interfaces.TryGetValue(call.Groups[1].Value, out target))
            {
                return;
            }
            Match inner = Regex.Match(Html ?? "", "<html[^>]*>(.*)</html>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            string text = "";
            foreach (Match part in Regex.Matches(call.Groups[2].Value, @"'([^']*)'|document\.getElementsByTagName\('html'\)\[0\]\.innerHTML"))
            {
                text += part.Groups[1].Success ? part.Groups[1].Value : inner.Success ? inner.Groups[1].Value : Html;
            }
            // Println runs on the main thread here; Android calls JavaScript interface methods on
            // a separate background thread.
            Looper.MainLooper.Post(() => (target as Android.Util.IPrinter)?.Println(text), 0);
        }
    }
}
