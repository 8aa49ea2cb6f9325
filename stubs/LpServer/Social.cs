// Stands in for the social networks (VK, Facebook, Odnoklassniki, Twitter) and TripAdvisor: one test account, its posts and follows.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace LpServer
{
    /// <summary>
    /// The sign-in pages and APIs the app calls under vk/, fb/, ok/ and tw/ of the server's address,
    /// and the pages the cards link to: vk/club{id}, fb/pages/{id} (opening one follows or likes it)
    /// and ta/review/{id}. Every sign-in signs in the one test account.
    /// </summary>
    public class Social
    {
        private const string UserId = "100200300";
        private static readonly string[] Networks = { "vk", "fb", "ok", "tw", "ta" };

        public readonly List<string> Posts = new List<string>();
        public readonly HashSet<string> Follows = new HashSet<string>();
        private readonly string _url;
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private readonly HashSet<string> _codes = new HashSet<string>();
        private readonly Dictionary<string, string> _requestTokens = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _verifiers = new Dictionary<string, string>();
        private int _nextPost = 1;

        /// <summary>
        /// The cards' links to the networks' pages ("vk/club1") are written relative to the
        /// server's address url in the data; they are made absolute here.
        /// </summary>
        public Social(string url, XElement data)
        {
            _url = url;
            foreach (XElement link in data.Element("cards").Descendants().Where(e => e.Name == "link" || e.Name == "full-link"))
            {
                if (Networks.Contains(link.Value.Split('/')[0]))
                {
                    link.Value = url + link.Value;
                }
            }
        }

        /// <summary>
        /// The answer to a GET of one of the networks' addresses; null for any other address.
        /// </summary>
        public byte[] Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath.Substring(Math.Min(new Uri(_url).AbsolutePath.Length, request.Url.AbsolutePath.Length));
            NameValueCollection query = request.QueryString;
            string[] parts = path.Split('/');
            if (!Networks.Contains(parts[0]))
            {
                return null;
            }
            string text;
            lock (this)
            {
                bool signedIn = _tokens.Contains(query["access_token"] ?? query["oauth_token"] ?? "");
                switch (path)
                {
                    case "vk/authorize":
                    case "fb/dialog/oauth":
                        return Redirect(response, query["redirect_uri"], parts[0] == "vk" ? "vk/blank.html" : "fb/login_success.html",
                            "#access_token=" + New(_tokens) + "&expires_in=0&user_id=" + UserId);
                    case "ok/oauth/authorize":
                        return Redirect(response, query["redirect_uri"], "ok/blank.html", "?code=" + New(_codes));
                    case "tw/oauth/request_token":
                        string requestToken = Guid.NewGuid().ToString("N");
                        _requestTokens[requestToken] = query["oauth_callback"];
                        return Encoding.UTF8.GetBytes("oauth_token=" + requestToken + "&oauth_token_secret=" + Guid.NewGuid().ToString("N")
                                                      + "&oauth_callback_confirmed=true");
                    case "tw/oauth/authorize":
                        string callback;
                        if (!_requestTokens.TryGetValue(query["oauth_token"] ?? "", out callback))
                        {
                            return Page(response, 403, "403 Forbidden", "This request token is unknown.");
                        }
                        _verifiers[query["oauth_token"]] = Guid.NewGuid().ToString("N");
                        return Redirect(response, callback, "tw/callback", "?oauth_token=" + query["oauth_token"] + "&oauth_verifier=" + _verifiers[query["oauth_token"]]);
                    case "vk/blank.html":
                    case "fb/login_success.html":
                    case "ok/blank.html":
                        return Page(response, 200, "Signed in", "You are signed in.");
                    case "tw/callback":
                        return Page(response, 200, "Twitter", "Redirecting you back to the application: <a href=\"" + _url + path + "?"
                                                                + WebUtility.HtmlEncode(request.Url.Query.TrimStart('?')) + "\">continue</a>");
                    case "ok/oauth/token.do":
                        return Json(_codes.Remove(query["code"] ?? "") ? "{\"access_token\":\"" + New(_tokens) + "\",\"token_type\":\"session\"}"
                            : "{\"error\":\"invalid_grant\",\"error_description\":\"Expired code\"}");
                    case "tw/oauth/access_token":
                        string verifier;
                        if (!_verifiers.TryGetValue(query["oauth_token"] ?? "", out verifier) || verifier != query["oauth_verifier"])
                        {
                            response.StatusCode = 401;
                            return Encoding.UTF8.GetBytes("Invalid request token.");
                        }
                        _verifiers.Remove(query["oauth_token"]);
                        _requestTokens.Remove(query["oauth_token"]);
                        return Encoding.UTF8.GetBytes("oauth_token=" + New(_tokens) + "&oauth_token_secret=" + Guid.NewGuid().ToString("N")
                                                      + "&user_id=" + UserId + "&screen_name=testuser");
                    case "fb/me":
                    case "ok/api/users/getCurrentUser":
                        return Json(!signedIn ? Unauthorized(parts[0])
                            : "{\"" + (parts[0] == "ok" ? "uid" : "id") + "\":\"" + UserId + "\",\"first_name\":\"Test\",\"last_name\":\"User\"}");
                    case "vk/method/wall.post":
                        text = query["message"] + " " + query["attachments"];
                        return Json(!signedIn ? Unauthorized("vk") : "{\"response\":{\"post_id\":" + Post("vk", text) + "}}");
                    case "fb/me/feed":
                        text = query["message"] + " " + query["link"];
                        return Json(!signedIn ? Unauthorized("fb") : "{\"id\":\"" + UserId + "_" + Post("fb", text) + "\"}");
                    case "ok/api/mediatopic/post":
                        text = query["message"] + " " + query["link"];
                        return Json(!signedIn ? Unauthorized("ok") : "\"" + Post("ok", text) + "\"");
                    case "tw/1.1/statuses/update.json":
                        return Json(!signedIn ? Unauthorized("tw") : "{\"id\":" + Post("tw", query["status"]) + "}");
                    case "vk/method/groups.isMember":
                        return Json(!signedIn ? Unauthorized("vk") : "{\"response\":" + (Follows.Contains("vk/" + query["group_id"]) ? 1 : 0) + "}");
                }
                if (path.StartsWith("fb/me/likes/"))
                {
                    return Json(!signedIn ? Unauthorized("fb")
                        : Follows.Contains("fb/" + parts[3]) ? "{\"data\":[{\"id\":\"" + parts[3] + "\",\"name\":\"Page " + parts[3] + "\"}]}" : "{\"data\":[]}");
                }
                if (path.StartsWith("vk/club") || path.StartsWith("fb/pages/"))
                {
                    string group = parts[0] + "/" + parts[parts.Length - 1].Replace("club", "");
                    Follows.Add(group);
                    return Page(response, 200, (parts[0] == "vk" ? "VK group " : "Facebook page ") + group.Substring(3),
                        parts[0] == "vk" ? "You are a member of this group." : "You like this page.");
                }
                if (path.StartsWith("ta/review/"))
                {
                    return Page(response, 200, "Write a review: place " + parts[2], "Your review of place " + parts[2] + ":<textarea name=\"review\"></textarea>");
                }
                return Page(response, 404, "404 Not Found", "There is no such page.");
            }
        }

        private static string New(HashSet<string> issued)
        {
            string value = Guid.NewGuid().ToString("N");
            issued.Add(value);
            return value;
        }

        private int Post(string network, string text)
        {
            Posts.Add(network + ": " + text);
            return _nextPost++;
        }

        // Only the network's own page may take the token or code back to the app.
        private byte[] Redirect(HttpListenerResponse response, string redirectUri, string callbackPage, string parameters)
        {
            if (redirectUri != _url + callbackPage)
            {
                return Page(response, 403, "403 Forbidden", "The redirect address is not allowed.");
            }
            response.StatusCode = 302;
            response.RedirectLocation = redirectUri + parameters;
            return new byte[0];
        }

        private static string Unauthorized(string network)
        {
            switch (network)
            {
                case "vk":
                    return "{\"error\":{\"error_code\":5,\"error_msg\":\"User authorization failed: invalid access_token.\"}}";
                case "ok":
                    return "{\"error_code\":102,\"error_msg\":\"PARAM_SESSION_EXPIRED : Session expired\"}";
                case "tw":
                    return "{\"errors\":[{\"code\":89,\"message\":\"Invalid or expired token.\"}]}";
            }
            return "{\"error\":{\"message\":\"Invalid OAuth access token.\",\"type\":\"OAuthException\",\"code\":190}}";
        }

        private static byte[] Json(string json)
        {
            return Encoding.UTF8.GetBytes(json);
        }

        private static byte[] Page(HttpListenerResponse response, int status, string title, string body)
        {
            response.StatusCode = status;
            response.ContentType = "text/html; charset=utf-8";
            return Encoding.UTF8.GetBytes("<html><head><title>" + title + "</title></head><body>" + body + "</body></html>");
        }
    }
}
