/*
 * Asks the groups.isMember method whether the signed-in account belongs to a group, and shows the
 * popup only on a yes when showMessage is set. The outcome is otherwise only logged; nothing is
 * returned and no exception reaches the caller.
 */
using System;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.SocialNetworks.Vkontakte
{
    public static class VkontakteLike
    {
        /// <summary>
        /// Checks whether the user has joined the group; if so and showMessage is set, shows the
        /// card's success message.
        /// </summary>
        public static void CheckUserJoinedVkontakte(string groupId, string message, int cardId, SocialAccount account,
            bool showMessage)
        {
            try
            {
                // Only the group id is escaped; the account id and the token go into the query as
                // the account holds them.
                var answer = SocialMethods.Call("vk/method/groups.isMember?group_id=" + SocialMethods.Escape(groupId)
                    + "&user_id=" + account.Id + "&access_token=" + account.AccessToken);
                // Membership counts only when "response" is exactly "1"; any other value or a
                // missing one gives false.
                bool joined = SocialMethods.GetJsonValue(answer, "response") == "1";
                LpLogger.LOG_I("User joined VK group of card " + cardId + ": " + joined);
                if (joined && showMessage)
                {
                    LpBackend.Instance.Frontend.ShowPopup(message);
                }
            }
            catch (Exception e)
            {
                LpLogger.LOG_W("Cant check VK group of card " + cardId, e);
            }
        }
    }
}
