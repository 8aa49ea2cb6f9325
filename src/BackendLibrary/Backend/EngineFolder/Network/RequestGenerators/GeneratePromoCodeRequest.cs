/*
 * Returns a generate-invite-friend-promo-code request with nothing beyond what StartRequest
 * writes. Close ends the element it leaves open, and the encoding name becomes utf-8.
 */
#region

using System.Text;
using System.Xml;

#endregion

namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    public class GeneratePromoCodeRequest : Request
    {
        public static string Generate()
        {
            var sb = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                StartRequest(writer, "generate-invite-friend-promo-code");
                writer.Close();
            }
            return sb.ToString().Replace("utf-16", "utf-8");
        }
    }
}
