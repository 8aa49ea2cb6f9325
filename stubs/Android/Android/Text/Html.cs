// Stand-in for the Android host: android.text.Html; tags become plain text, links become clickable spans.
using System.Net;
using System.Text.RegularExpressions;
using Android.Text.Style;

namespace Android.Text
{
    public static class Html
    {
        /// <summary>
        /// Only links keep markup in this stub; the bold, italic and font styles Android builds
        /// from tags are dropped.
        /// </summary>
        public static ISpanned FromHtml(string source)
        {
            var result = new SpannableStringBuilder();
            string html = Regex.Replace(source ?? "", @"<(head|script|style)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            foreach (Match part in Regex.Matches(html, @"<a\s[^>]*href\s*=\s*[""']([^""']*)[""'][^>]*>(.*?)</a>|<(br|/p|/div|/li)\b[^>]*>|<[^>]*>|[^<]+", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                if (part.Groups[1].Success)
                {
                    var link = new SpannableString(WebUtility.HtmlDecode(Regex.Replace(part.Groups[2].Value, "<[^>]*>", "")));
                    link.SetSpan(new UrlSpan(WebUtility.HtmlDecode(part.Groups[1].Value)), 0, link.Text.Length, SpanTypes.ExclusiveExclusive);
                    result.Append(link);
                }
                else if (part.Groups[3].Success)
                {
                    result.Append("\n");
                }
                else if (!part.Value.StartsWith("<"))
                {
                    result.Append(WebUtility.HtmlDecode(Regex.Replace(part.Value, @"\s+", " ")));
                }
            }
            return result;
        }
    }
}
