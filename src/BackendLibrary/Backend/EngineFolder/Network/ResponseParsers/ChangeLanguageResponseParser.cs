/*
 * Reads the reply to a language change, which carries nothing but the protocol version. The parse
 * only confirms that the XML loads; a load failure is logged and gives null.
 */
using System;
using System.IO;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.Backend.EngineFolder.Network.ResponseParsers
{
    //<response type="change-language" protocol-version="9" current-server-timestamp="T"/>
    public class ChangeLanguageResponseParser : ResponseParser
    {
        public static ChangeLanguageResponse Parse(string inputXml)
        {
            try
            {
                XElement root = XDocument.Load(new StringReader(inputXml)).Root;
                // A missing protocol-version attribute gives null through the string cast rather
                // than throwing, so any XML with a root element yields a response.
                return new ChangeLanguageResponse
                {
                    ProtocolVersion = (string)root.Attribute("protocol-version")
                };
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Error during parsing ChangeLanguageResponse: " + e);
                return null;
            }
        }
    }
}
