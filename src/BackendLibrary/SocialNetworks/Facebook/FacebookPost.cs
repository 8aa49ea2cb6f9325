/*
 * Sends one post to the user's Facebook feed through the networks server. Only when the answer
 * carries the new post's "id" is the post kept in the model under "fb". Otherwise it just logs, so
 * callers never learn of a failure.
 */
using System;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.SocialNetworks.Facebook
{
    public static class FacebookPost
    {
        /// <summary>
        /// Posts the message with its link to the user's feed.
        /// </summary>
        public static void PostMessage(SocialAccount account, SocialMessage message)
        {
            try
            {
                // The message and the link are escaped; the token is appended as it is.
                var answer = SocialMethods.Call("fb/me/feed?message=" + SocialMethods.Escape(message.Message) + "&link="
                    + SocialMethods.Escape(message.Link) + "&access_token=" + account.AccessToken);
                if (SocialMethods.GetJsonValue(answer, "id") != null)
                {
                    SocialMethods.AddPost("fb", message);
                }
                else
                {
                    LpLogger.LOG_W("Facebook post failed: " + answer);
                }
            }
            catch (Exception e)
            {
                LpLogger.LOG_W("Facebook post failed", e);
            }
        }
    }
}
