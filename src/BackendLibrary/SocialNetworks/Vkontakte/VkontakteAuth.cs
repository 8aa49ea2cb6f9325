using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.SocialNetworks.Vkontakte
{
    /// <summary>
    /// VK sign-in in a web view: the authorize page redirects to blank.html with the access token
    /// and the user id in the fragment.
    /// </summary>
    public static class VkontakteAuth
    {
        public static string AuthorizeUri()
        {
            return SocialMethods.NetworksUrl + "vk/authorize?scope=wall,groups&display=mobile&response_type=token&redirect_uri="
                   + SocialMethods.Escape(SocialMethods.NetworksUrl + "vk/blank.html");
        }

        /// <summary>
        /// Signs the VK account in when the address carries an access token.
        /// </summary>
        public static void GetAccessToken(string url)
        {
            var token = SocialMethods.GetParameter(url, "access_token");
            if (string.IsNullOrEmpty(token))
            {
                return;
            }
            var account = Engine.Model.VkontakteAccount;
            account.AccessToken = token;
            account.Id = SocialMethods.GetParameter(url, "user_id");
            SocialMethods.AddAccount(account);
        }
    }
}
