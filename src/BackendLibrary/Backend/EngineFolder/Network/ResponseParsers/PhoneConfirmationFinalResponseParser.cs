/*
 * Turns the server's XML reply to the final phone-confirmation request into a
 * PhoneConfirmationFinalResponse. Any failure is logged and yields null, so callers must check for
 * null.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.Backend.EngineFolder.Network.ResponseParsers
{
    public class PhoneConfirmationFinalResponseParser : ResponseParser
    {
        public static PhoneConfirmationFinalResponse Parse(string inputXml)
        {
            try
            {
                var response = new PhoneConfirmationFinalResponse();

                // DTDs are ignored and no resolver is set, so no external entities are fetched
                // while the reply loads.
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                XDocument xmlDocument;
                using (var reader = XmlReader.Create(new System.IO.StringReader(inputXml), settings))
                {
                    xmlDocument = XDocument.Load(reader);
                }

                if (xmlDocument.Root == null)
                {
                    return null;
                }
                
                // A missing result-text gives an empty string. A missing result element or value
                // attribute throws on the next line and ends in the catch, which returns null.
                response.ResultText = xmlDocument.Descendants("result-text").Any() ? xmlDocument.Descendants("result-text").First().Value : "";

                response.ConfirmationStatus = xmlDocument.Descendants("result").First().Attribute("value").Value;


                return response;
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Error during parsing PhoneConfirmationFinalResponse: " + e, null, null);
                return null;
            }
        }

    }
}
