/*
 * Builds the XML body of the sync request from the current Engine.Model: the id and version of
 * each shown and hidden card and each section, the personal-info answers while they are unsent,
 * the pending validations, the user's social posts and the push subscription state. Generate
 * writes everything into one StringBuilder through a single XmlWriter, and WriteCards and
 * WriteQuestions each write into an element the caller has already opened or write their own group
 * element. The result is returned as a string with its declared encoding changed to utf-8.
 */
#region

using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Questions;

#endregion

namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    //<request type="sync" protocol-version="9" client-id="ID">
    //<shown-cards><card id="INT" version="INT"/>*</shown-cards>
    //<hidden-cards><card id="INT" version="INT"/>*</hidden-cards>
    //<sections><section id="INT" version="INT"/>*</sections>
    //<personal-info-answers><question id="INT">VALUE</question>*</personal-info-answers>
    //<pending-actions><pending-action type="present-validation" card-id="INT" client-timestamp="T" amount="INT"/>*</pending-actions>
    //<social-posts><social-post network="vk|fb|tw|odk">TEXT</social-post>*</social-posts>
    //<push subscribed="BOOL" token="TOKEN"/>
    //</request>
    public class SyncRequest : Request
    {
        /// <summary>
        /// Sends the versions of the cards and sections the client holds, so the server returns
        /// what changed, and what the user did since the last sync.
        /// </summary>
        public static string Generate()
        {
            // The writer fills this builder; its text is read only after the writer is closed.
            var sb = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                // StartRequest opens the root request element, which stays open until the
                // WriteEndElement after the push element.
                StartRequest(writer, "sync");
                // Shown cards are written before hidden ones; each group element is written even
                // when it holds no cards.
                WriteCards("shown-cards", Engine.Model.ShownCards, writer);
                WriteCards("hidden-cards", Engine.Model.HiddenCards, writer);
                writer.WriteStartElement("sections");
                foreach (var section in Engine.Model.Sections)
                {
                    writer.WriteStartElement("section");
                    writer.WriteAttributeString("id", section.Id.ToString());
                    writer.WriteAttributeString("version", section.Version.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                // Personal info goes out only while it is unsent; the server keeps it.
                if (Engine.Model.HasUnsentPersonalInfo && Engine.Model.PartnerInfo != null)
                {
                    writer.WriteStartElement("personal-info-answers");
                    WriteQuestions(Engine.Model.PartnerInfo.Questions, writer);
                    writer.WriteEndElement();
                }
                writer.WriteStartElement("pending-actions");
                // A null PendingActions list is treated as empty, so an empty pending-actions
                // element is still sent.
                foreach (var action in Engine.Model.PendingActions ?? new List<PendingAction>())
                {
                    // The type attribute puts a hyphen before each capital that is not the first
                    // character and then lowercases everything, so adjacent capitals each get
                    // their own hyphen.
                    writer.WriteStartElement("pending-action");
                    // PresentValidation is sent as "present-validation".
                    writer.WriteAttributeString("type", Regex.Replace(action.Type.ToString(), "(?<=.)([A-Z])", "-$1").ToLower());
                    writer.WriteAttributeString("card-id", action.CardId.ToString());
                    writer.WriteAttributeString("client-timestamp", action.ClientTimeStamp.ToString());
                    writer.WriteAttributeString("amount", action.Amount.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteStartElement("social-posts");
                foreach (var post in Engine.Model.UserSocialPosts)
                {
                    writer.WriteStartElement("social-post");
                    writer.WriteAttributeString("network", post.NetworkCode);
                    // The message goes out as CDATA, so its text is not escaped as element
                    // content.
                    writer.WriteCData(post.Message);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteStartElement("push");
                // Written as literal lowercase strings because bool.ToString gives "True" and
                // "False".
                writer.WriteAttributeString("subscribed", Engine.Model.SubscriptionToPush ? "true" : "false");
                // A missing device token is sent as an empty token attribute rather than leaving
                // the attribute out.
                writer.WriteAttributeString("token", Engine.Model.DeviceToken ?? "");
                writer.WriteEndElement();
                writer.WriteEndElement();
                // Closing flushes the writer so the builder holds the whole document; the using
                // block then disposes a writer that is already closed.
                writer.Close();
            }
            // A writer over a StringBuilder declares encoding="utf-16" in the XML declaration, and
            // this replacement makes it say utf-8.
            return sb.ToString().Replace("utf-16", "utf-8");
        }

        /// <summary>
        /// Writes one group element named groupName with a card child holding the id and version of
        /// each card, in the order the sequence yields them.
        /// </summary>
        private static void WriteCards(string groupName, IEnumerable<Card> cards, XmlWriter writer)
        {
            writer.WriteStartElement(groupName);
            foreach (var card in cards)
            {
                writer.WriteStartElement("card");
                writer.WriteAttributeString("id", card.Id.ToString());
                writer.WriteAttributeString("version", card.Version.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the answered questions into the open answers element as
        /// &lt;question id="INT"&gt;VALUE&lt;/question&gt;; questions without an answer are left out.
        /// </summary>
        public static void WriteQuestions(List<Question> questions, XmlWriter writer)
        {
            // Only questions with a non-null EnteredAnswer are written; with none answered the
            // caller's element stays empty.
            foreach (var question in questions.Where(q => q.EnteredAnswer != null))
            {
                writer.WriteStartElement("question");
                writer.WriteAttributeString("id", question.Id.ToString());
                // The answer is written as text through ToString, and an empty string stands in if
                // ToString returns null.
                writer.WriteCData(question.EnteredAnswer.ToString() ?? "");
                writer.WriteEndElement();
            }
        }
    }
}
