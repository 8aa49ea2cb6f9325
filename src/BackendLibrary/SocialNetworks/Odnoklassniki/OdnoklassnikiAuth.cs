using System;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;

namespace BackendLibrary.SocialNetworks.Odnoklassniki
{
    /// <summary>
    /// Odnoklassniki sign-in in a web view: the authorize page redirects to blank.html with a
    /// code, which is exchanged for the access token.
    /// </summary>
    public static class OdnoklassnikiAuth
    {
        /// <summary>
        /// Set once a code has come, so later pages of the web view are ignored.
        /// </summary>
        public static bool GetCodeOK { get; private set; }

        public static string AuthorizeUri
        {
            get
            {
                return SocialMethods.NetworksUrl + "ok/oauth/authorize?scope=VALUABLE_ACCESS&layout=m&response_type=code&redirect_uri="
                       + SocialMethods.Escape(RedirectUri);
            }
        }

        private static string RedirectUri
        {
            get { return SocialMethods.NetworksUrl + "ok/blank.html"; }
        }

        public static bool ContainsCode(string url)
        {
            return !string.IsNullOrEmpty(SocialMethods.GetParameter(url, "code"));
        }

        /// <summary>
        /// Signs the account in with the code in the address, then goes on with the invitation of
        /// the card.
        /// </summary>
        public static void GetCode(string url, InviteFriendCard card)
        {
            GetCodeOK = true;
            try
            {
                var answer = SocialMethods.Call("ok/oauth/token.do?grant_type=authorization_code&code="
                    + SocialMethods.GetParameter(url, "code") + "&redirect_uri=" + SocialMethods.Escape(RedirectUri));
                var account = Engine.Model.OdnoklassnikiAccount;
                account.AccessToken = SocialMethods.GetJsonValue(answer, "access_token");
                account.Id = SocialMethods.GetJsonValue(SocialMethods.Call("ok/api/users/getCurrentUser?access_token="
                    + account.AccessToken), "uid");
                SocialMethods.AddAccount(account);
                LpBackend.Instance.OnClickedSocialNetworkButtonOnInviteFriendScreen(
                    SocialAccount.SocialNetworkType.Odnoklassniki, card.Id);
            }
            catch (Exception e)
            {
                LpLogger.LOG_W("Cant sign in to Odnoklassniki", e);
            }
        }
    }
}
