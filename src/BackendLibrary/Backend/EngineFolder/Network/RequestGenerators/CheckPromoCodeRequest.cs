/*
 * Builds the check-promo-code request with the model's EnteredPromoCode as an attribute. No
 * WriteEndElement is called, so writer.Close, which ends all still-open elements, finishes the
 * request element.
 */
#region

using System.Text;
using System.Xml;

#endregion

namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    public class CheckPromoCodeRequest : Request
    {
        public static string Generate()
        {
            var sb = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                StartRequest(writer, "check-promo-code");
                writer.WriteAttributeString("user-entered-promo-code", Engine.Model.EnteredPromoCode.ToString());
                writer.Close();
            }
            return sb.ToString().Replace("utf-16", "utf-8");
        }
    }
}
