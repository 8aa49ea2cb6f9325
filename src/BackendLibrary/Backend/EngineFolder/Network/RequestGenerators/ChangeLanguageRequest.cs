/*
 * Produces the change-language request string. The open element from StartRequest gets a
 * chosen-language-id attribute from the model's SelectedLanguageId and is then closed, and the
 * text is returned with its encoding name rewritten.
 */
#region

using System.Text;
using System.Xml;

#endregion

namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    public class ChangeLanguageRequest : Request
    {
        public static string Generate()
        {
            var sb = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                StartRequest(writer, "change-language");
                writer.WriteAttributeString("chosen-language-id", Engine.Model.SelectedLanguageId.ToString());
                writer.WriteEndElement();
                writer.Close();
            }
            return sb.ToString().Replace("utf-16", "utf-8");
        }
    }
}
