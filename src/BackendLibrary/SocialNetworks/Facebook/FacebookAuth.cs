using System;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.SocialNetworks.Facebook
{
    /// <summary>
    /// Facebook sign-in in a web view: the dialog redirects to login_success.html with the access
    /// token in the fragment, and "me" gives the user's id and name.
    /// </summary>
    public static class FacebookAuth
    {
        public static string AuthorizeUri()
        {
            return SocialMethods.NetworksUrl + "fb/dialog/oauth?scope=offline_access,publish_stream,user_likes&display=touch&response_type=token&redirect_uri="
                   + SocialMethods.Escape(SocialMethods.NetworksUrl + "fb/login_success.html");
        }

        /// <summary>
        /// Signs the Facebook account in when the address carries an access token.
        /// </summary>
        public static void GetAccessToken(string url)
        {
            var token = SocialMethods.GetParameter(url, "access_token");
            if (string.IsNullOrEmpty(token))
            {
                return;
            }
            try
            {
                var me = SocialMethods.Call("fb/me?access_token=" + token);
                var account = Engine.Model.FacebookAccount;
                account.AccessToken = token;
                account.Id = SocialMethods.GetJsonValue(me, "id");
                account.FirstName = SocialMethods.GetJsonValue(me, "first_name");
                account.LastName = SocialMethods.GetJsonValue(me, "last_name");
                SocialMethods.AddAccount(account);
            }
            catch (Exception e)
            {
                LpLogger.LOG_W("Cant get Facebook user", e);
            }
        }
    }
}
