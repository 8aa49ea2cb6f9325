/*
 * Reads the reply that hands out an invite-friend promo code into a GeneratePromoCodeResponse
 * holding the code and its expiration timestamp. Any exception while reading is logged and the
 * method returns null.
 */
using System;
using System.IO;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.Backend.EngineFolder.Network.ResponseParsers
{
    //<response type="generate-invite-friend-promo-code" protocol-version="9" current-server-timestamp="T">
    //<promo-code value="INT" expiration-timestamp="T"/>
    //</response>
    public class GeneratePromoCodeResponseParser : ResponseParser
    {
        public static GeneratePromoCodeResponse Parse(string inputXml)
        {
            try
            {
                XElement root = XDocument.Load(new StringReader(inputXml)).Root;
                // Both attributes of promo-code are required. The code is cast to int, so a
                // non-numeric value or one beyond the int range throws; the expiration timestamp
                // is cast to long. Either failure yields null.
                return new GeneratePromoCodeResponse
                {
                    ProtocolVersion = (string)root.Attribute("protocol-version"),
                    Code = (int)root.Element("promo-code").Attribute("value"),
                    ExpirationTimestamp = (long)root.Element("promo-code").Attribute("expiration-timestamp")
                };
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Error during parsing GeneratePromoCodeResponse: " + e);
                return null;
            }
        }
    }
}
