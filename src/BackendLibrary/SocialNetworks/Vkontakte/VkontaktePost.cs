/*
 * Posts to the signed-in user's own wall through wall.post, with the link sent as an attachment
 * apart from the text. The post is recorded under "vk" only when the reply holds a post_id; every
 * failure is logged and swallowed.
 */
using System;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.SocialNetworks.Vkontakte
{
    public static class VkontaktePost
    {
        /// <summary>
        /// Posts the message with its link to the user's wall.
        /// </summary>
        public static void PostMessage(SocialAccount account, SocialMessage message)
        {
            try
            {
                // owner_id is the account's own id, so the post lands on that user's wall; message
                // and link are escaped separately.
                var answer = SocialMethods.Call("vk/method/wall.post?owner_id=" + account.Id + "&message="
                    + SocialMethods.Escape(message.Message) + "&attachments=" + SocialMethods.Escape(message.Link)
                    + "&access_token=" + account.AccessToken);
                if (SocialMethods.GetJsonValue(answer, "post_id") != null)
                {
                    SocialMethods.AddPost("vk", message);
                }
                else
                {
                    LpLogger.LOG_W("VK post failed: " + answer);
                }
            }
            catch (Exception e)
            {
                LpLogger.LOG_W("VK post failed", e);
            }
        }
    }
}
