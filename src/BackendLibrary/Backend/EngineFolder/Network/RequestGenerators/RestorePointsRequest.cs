/*
 * Builds the restore-account request from optional contact details and at most one linked social
 * account taken from the engine model. Email and phone are sent as CDATA elements only when
 * non-empty, and the social-network element names the first of VK, Facebook or Twitter that has an
 * id.
 */
#region

using System.Text;
using System.Xml;

#endregion

namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    public class RestorePointsRequest : Request
    {
        public static string Generate(string email = null, string phone = null)
        {
            var sb = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                StartRequest(writer, "restore-account");
                // Both parameters default to null, so a caller may pass either, both or neither;
                // null and empty are treated alike.
                if (!string.IsNullOrEmpty(email))
                {
                    writer.WriteStartElement("email");
                    writer.WriteCData(email);
                    writer.WriteEndElement();
                }
                if (!string.IsNullOrEmpty(phone))
                {
                    writer.WriteStartElement("phone");
                    writer.WriteCData(phone);
                    writer.WriteEndElement();
                }
                // Priority is VK, then Facebook, then Twitter: with both a VK id and a Facebook id
                // set, only type vk is sent. With none set, no social-network element appears.
                if (!string.IsNullOrEmpty(Engine.Model.VkontakteAccount.Id))
                {
                    writer.WriteStartElement("social-network");
                    writer.WriteAttributeString("type", "vk");
                    writer.WriteAttributeString("id", Engine.Model.VkontakteAccount.Id);
                    writer.WriteEndElement();
                }
                else if (!string.IsNullOrEmpty(Engine.Model.FacebookAccount.Id))
                {
                    writer.WriteStartElement("social-network");
                    writer.WriteAttributeString("type", "fb");
                    writer.WriteAttributeString("id", Engine.Model.FacebookAccount.Id);
                    writer.WriteEndElement();
                }
                else if (!string.IsNullOrEmpty(Engine.Model.TwitterAccount.Id))
                {
                    writer.WriteStartElement("social-network");
                    writer.WriteAttributeString("type", "twitter");
                    writer.WriteAttributeString("id", Engine.Model.TwitterAccount.Id);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.Close();
            }
            return sb.ToString().Replace("utf-16", "utf-8");
        }
    }
}
