/*
 * Reads the reply to a promo code check into a CheckPromoCodeResponse: the raw result value, the
 * result text and, if present, the phone-confirmation block. Any exception while reading is logged
 * and gives null, so callers must check for null before using the result.
 */
using System;
using System.IO;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.Backend.EngineFolder.Network.ResponseParsers
{
    //<response type="check-promo-code" protocol-version="9" current-server-timestamp="T">
    //<result value="accepted|rejected"/>
    //<result-text>TEXT</result-text>
    //<phone-confirmation required="BOOL" is-confirmed="BOOL"><text-why-confirm>TEXT</text-why-confirm></phone-confirmation>
    //</response>
    public class CheckPromoCodeResponseParser : ResponseParser
    {
        public static CheckPromoCodeResponse Parse(string inputXml)
        {
            try
            {
                XElement root = XDocument.Load(new StringReader(inputXml)).Root;
                // The phone-confirmation element is optional; ParsePhoneConfirmation is called
                // only when it exists, and otherwise PhoneConfirmation stays null.
                XElement phoneConfirmation = root.Element("phone-confirmation");
                // Result is kept as the raw attribute string, so a missing result element or value
                // attribute throws and yields null, while a missing result-text becomes an empty
                // string.
                return new CheckPromoCodeResponse
                {
                    ProtocolVersion = (string)root.Attribute("protocol-version"),
                    Result = root.Element("result").Attribute("value").Value,
                    ResultText = (string)root.Element("result-text") ?? "",
                    PhoneConfirmation = phoneConfirmation == null ? null : ParsePhoneConfirmation(phoneConfirmation)
                };
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Error during parsing CheckPromoCodeResponse: " + e);
                return null;
            }
        }
    }
}
