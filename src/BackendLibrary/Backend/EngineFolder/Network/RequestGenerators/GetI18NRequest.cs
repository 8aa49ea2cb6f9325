/*
 * Builds the get-i18n request, which carries nothing beyond the standard element StartRequest
 * opens. That element is closed explicitly and the text is returned declaring utf-8.
 */
#region

using System.Text;
using System.Xml;

#endregion

namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    public class GetI18NRequest : Request
    {
        public static string Generate()
        {
            var sb = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                StartRequest(writer, "get-i18n");
                writer.WriteEndElement();
                writer.Close();
            }
            return sb.ToString().Replace("utf-16", "utf-8");
        }
    }
}
