/*
 * Serializes a submit-form request for one FormCard. It sends the card id as an attribute and
 * writes the card's FormQuestions through SyncRequest.WriteQuestions inside form-answers.
 */
#region

using System.Text;
using System.Xml;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;

#endregion

namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    public class SubmitFormRequest : Request
    {
        public static string Generate(FormCard card)
        {
            var sb = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                StartRequest(writer, "submit-form");
                // The card-id attribute goes on the root before the form-answers child, because
                // XmlWriter accepts attributes only before content.
                writer.WriteAttributeString("card-id", card.Id.ToString());
                writer.WriteStartElement("form-answers");
                SyncRequest.WriteQuestions(card.FormQuestions, writer);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Close();
            }
            return sb.ToString().Replace("utf-16", "utf-8");
        }
    }
}
