/*
 * Posts one tweet through SocialMethods.Call and records it with SocialMethods.AddPost only when
 * the reply carries an id. A reply without an id and a thrown exception are both logged and
 * swallowed, so the caller never learns the outcome.
 */
using System;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.SocialNetworks.Twitter
{
    public static class TwitterPost
    {
        /// <summary>
        /// Tweets the message followed by its link.
        /// </summary>
        public static void PostMessage(SocialAccount account, SocialMessage message)
        {
            try
            {
                // Message and link are joined by one space and escaped as a single status; e.g.
                // "Hi" and link "L" give the status "Hi L".
                var answer = SocialMethods.Call("tw/1.1/statuses/update.json?status="
                    + SocialMethods.Escape(message.Message + " " + message.Link) + "&oauth_token=" + account.AccessToken);
                // An id in the JSON reply counts as a created tweet.
                if (SocialMethods.GetJsonValue(answer, "id") != null)
                {
                    SocialMethods.AddPost("tw", message);
                }
                else
                {
                    LpLogger.LOG_W("Twitter post failed: " + answer);
                }
            }
            catch (Exception e)
            {
                LpLogger.LOG_W("Twitter post failed", e);
            }
        }
    }
}
