/*
 * Asks the networks server whether the given account likes a Facebook page, logs the answer with
 * the card id and, on request, shows a popup. Every failure is logged and swallowed, and nothing
 * is returned.
 */
using System;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.SocialNetworks.Facebook
{
    public static class FacebookLike
    {
        /// <summary>
        /// Checks whether the user likes the page; if so and showMessage is set, shows the card's
        /// success message.
        /// </summary>
        public static void CheckUserJoinedFacebook(string groupId, string message, int cardId, SocialAccount account,
            bool showMessage)
        {
            try
            {
                var answer = SocialMethods.Call("fb/me/likes/" + SocialMethods.Escape(groupId) + "?access_token="
                    + account.AccessToken);
                // Any "id" key counts as a like: an answer of {"data":[]} gives null, so false.
                bool joined = SocialMethods.GetJsonValue(answer, "id") != null;
                LpLogger.LOG_I("User likes Facebook page of card " + cardId + ": " + joined);
                if (joined && showMessage)
                {
                    LpBackend.Instance.Frontend.ShowPopup(message);
                }
            }
            catch (Exception e)
            {
                LpLogger.LOG_W("Cant check Facebook page of card " + cardId, e);
            }
        }
    }
}
