/*
 * Posts a topic through the networks server's Odnoklassniki API and keeps it in the model under
 * "odk". Success means the answer has no "error_code" key, so any answer without one, even an
 * empty one, is kept as a post. Failures are only logged.
 */
using System;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.SocialNetworks.Odnoklassniki
{
    public static class OdnoklassnikiPost
    {
        /// <summary>
        /// Posts the message with its link as a topic of the user.
        /// </summary>
        public static void PostMessage(SocialAccount account, SocialMessage message)
        {
            try
            {
                var answer = SocialMethods.Call("ok/api/mediatopic/post?message=" + SocialMethods.Escape(message.Message)
                    + "&link=" + SocialMethods.Escape(message.Link) + "&access_token=" + account.AccessToken);
                if (SocialMethods.GetJsonValue(answer, "error_code") == null)
                {
                    SocialMethods.AddPost("odk", message);
                }
                else
                {
                    LpLogger.LOG_W("Odnoklassniki post failed: " + answer);
                }
            }
            catch (Exception e)
            {
                LpLogger.LOG_W("Odnoklassniki post failed", e);
            }
        }
    }
}
