/*
 * Produces the get-languages request by adding the platform configuration's DefaultLanguageId to
 * the common request element as the default-language-id attribute.
 */
#region

using System.Text;
using System.Xml;

#endregion

namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    //<request type="get-languages" client-id="ID-KALININGRADE" build="0" platform-id="1" protocol-version="2" timestamp="200" default-language-id="code-for-russian"/>
    public class GetLanguagesRequest : Request
    {
        public static string Generate()
        {
            var sb = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                StartRequest(writer, "get-languages");
                // Read from the LpBackend singleton's PlatformConfiguration, not from Engine.Model
                // as SelectedLanguageId is in the change-language request.
                writer.WriteAttributeString("default-language-id", LpBackend.Instance.PlatformConfiguration.DefaultLanguageId.ToString());
                writer.WriteEndElement();
                writer.Close();
            }
            return sb.ToString().Replace("utf-16", "utf-8");
        }
    }
}
