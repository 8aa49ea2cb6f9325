using System;
using System.Net;
using System.Text.RegularExpressions;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;

namespace BackendLibrary.SocialNetworks
{
    /// <summary>
    /// What the social network classes share: the root address of the networks' sign-in pages
    /// and APIs, the calls to them and the user's accounts in the model.
    /// </summary>
    public static class SocialMethods
    {
        /// <summary>
        /// From SOCIAL_NETWORKS_URL; without it the LP server's address, which serves the networks
        /// too.
        /// </summary>
        public static readonly string NetworksUrl =
            Environment.GetEnvironmentVariable("SOCIAL_NETWORKS_URL") ?? Server.RELEASE_SERVER.UrlGet;

        /// <summary>
        /// Puts the account in the model in place of the one of its network, and saves the model.
        /// </summary>
        public static void AddAccount(SocialAccount account)
        {
            lock (Model.Lock)
            {
                switch (account.Type)
                {
                    case SocialAccount.SocialNetworkType.Facebook:
                        Engine.Model.FacebookAccount = account;
                        break;
                    case SocialAccount.SocialNetworkType.Vkontakte:
                        Engine.Model.VkontakteAccount = account;
                        break;
                    case SocialAccount.SocialNetworkType.Twitter:
                        Engine.Model.TwitterAccount = account;
                        break;
                    case SocialAccount.SocialNetworkType.Odnoklassniki:
                        Engine.Model.OdnoklassnikiAccount = account;
                        break;
                }
            }
            Engine.ScheduleSaveModelImmediately();
        }

        /// <summary>
        /// Keeps a post the user made until a sync reports it.
        /// </summary>
        internal static void AddPost(string networkCode, SocialMessage message)
        {
            lock (Model.Lock)
            {
                Engine.Model.UserSocialPosts.Add(new SocialPost(networkCode, message.Message));
            }
            Engine.ScheduleSaveModelImmediately();
        }

        /// <summary>
        /// GETs a page of the networks, e.g. "vk/method/wall.post?...", and returns its text.
        /// </summary>
        internal static string Call(string pathAndQuery)
        {
            using (var client = new WebClient())
            {
                return client.DownloadString(NetworksUrl + pathAndQuery);
            }
        }

        internal static string Escape(string text)
        {
            return Uri.EscapeDataString(text ?? "");
        }

        /// <summary>
        /// The value of "name=value" in an address, its fragment or a page; null when absent.
        /// </summary>
        internal static string GetParameter(string text, string name)
        {
            var match = Regex.Match(text ?? "", "(?<![A-Za-z_])" + name + "=([^&#\"'<\\s]*)");
            return match.Success ? Uri.UnescapeDataString(match.Groups[1].Value) : null;
        }

        /// <summary>
        /// The value of "name": value in a JSON answer; null when absent.
        /// </summary>
        internal static string GetJsonValue(string json, string name)
        {
            var match = Regex.Match(json ?? "", "\"" + name + "\"\\s*:\\s*\"?([^\",}\\]]*)");
            return match.Success ? match.Groups[1].Value : null;
        }
    }
}
