using System;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;

namespace BackendLibrary.SocialNetworks.Twitter
{
    /// <summary>
    /// Twitter sign-in in a web view: a request token opens the authorize page, whose callback
    /// page carries the verifier that is exchanged for the access token.
    /// </summary>
    public class TwitterAuth
    {
        private static string _requestToken;

        /// <summary>
        /// Null when no request token can be had.
        /// </summary>
        public string GenerateAuthorizeUri()
        {
            try
            {
                var answer = SocialMethods.Call("tw/oauth/request_token?oauth_callback="
                    + SocialMethods.Escape(SocialMethods.NetworksUrl + "tw/callback"));
                _requestToken = SocialMethods.GetParameter(answer, "oauth_token");
                return _requestToken == null ? null : SocialMethods.NetworksUrl + "tw/oauth/authorize?oauth_token=" + _requestToken;
            }
            catch (Exception e)
            {
                LpLogger.LOG_W("Cant get Twitter request token", e);
                return null;
            }
        }

        /// <summary>
        /// Signs the account in when the page carries the verifier, then goes on with the
        /// invitation of the card. False while the page has none.
        /// </summary>
        public static bool GetAccessToken(string html, InviteFriendCard card)
        {
            var verifier = SocialMethods.GetParameter(html, "oauth_verifier");
            if (string.IsNullOrEmpty(verifier))
            {
                return false;
            }
            try
            {
                var answer = SocialMethods.Call("tw/oauth/access_token?oauth_token=" + _requestToken + "&oauth_verifier="
                    + SocialMethods.Escape(verifier));
                var account = Engine.Model.TwitterAccount;
                account.AccessToken = SocialMethods.GetParameter(answer, "oauth_token");
                account.AccessTokenSecret = SocialMethods.GetParameter(answer, "oauth_token_secret");
                account.Id = SocialMethods.GetParameter(answer, "user_id");
                SocialMethods.AddAccount(account);
                LpBackend.Instance.OnClickedSocialNetworkButtonOnInviteFriendScreen(
                    SocialAccount.SocialNetworkType.Twitter, card.Id);
                return true;
            }
            catch (Exception e)
            {
                LpLogger.LOG_W("Cant sign in to Twitter", e);
                return false;
            }
        }
    }
}
