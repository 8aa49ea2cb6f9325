/*
 * Creates the parameterless get-cities request. StartRequest supplies the element with the common
 * attributes seen in the sample comment on the class, and WriteEndElement closes it.
 */
#region

using System.Text;
using System.Xml;

#endregion

namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    //<request type="get-cities" client-id="ID-KALININGRADA" build="0" platform-id="1" protocol-version="2" timestamp="200"/>
    public class GetCitiesRequest : Request
    {
        public static string Generate()
        {
            var sb = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                StartRequest(writer, "get-cities");
                writer.WriteEndElement();
                writer.Close();
            }
            return sb.ToString().Replace("utf-16", "utf-8");
        }
    }
}
