/*
 * Builds a RegisterResponse from the registration reply. The protocol version, server timestamp,
 * acceptance and optional rejection reason are read for every reply. The client ids and the
 * language, city and first-install settings are read only when IsAccepted reports acceptance, and
 * otherwise stay at their defaults. Any exception is logged and yields null.
 */
using System;
using System.IO;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.Backend.EngineFolder.Network.ResponseParsers
{
    //<response type="register" protocol-version="9" current-server-timestamp="T">
    //<result value="accepted|rejected"/>
    //<rejected-reason>TEXT</rejected-reason>
    //<client id="ID" public-id="INT"/>
    //<language multi="BOOL" selected-id="INT"/>
    //<city multi="BOOL" selected-id="INT"/>
    //<first-install value="BOOL" timestamp="T"/>
    //</response>
    public class RegisterResponseParser : ResponseParser
    {
        public static RegisterResponse Parse(string inputXml)
        {
            try
            {
                XElement root = XDocument.Load(new StringReader(inputXml)).Root;
                // current-server-timestamp is required even on a rejected reply: without it the
                // long conversion throws and the whole result becomes null.
                var response = new RegisterResponse
                {
                    ProtocolVersion = (string)root.Attribute("protocol-version"),
                    CurrentServerTimestamp = (long)root.Attribute("current-server-timestamp"),
                    Accepted = IsAccepted(root),
                    RejectedReason = (string)root.Element("rejected-reason")
                };
                // A rejected registration carries nothing else.
                if (response.Accepted)
                {
                    // Once the reply is accepted, every element and attribute below is required. A
                    // missing one throws, so an accepted reply lacking, say, the city element
                    // gives null rather than a response with gaps.
                    response.ClientId = root.Element("client").Attribute("id").Value;
                    response.PublicId = (int)root.Element("client").Attribute("public-id");
                    // The bool conversions accept true, false, 1 or 0; any other text throws
                    // FormatException.
                    response.MultiLanguage = (bool)root.Element("language").Attribute("multi");
                    response.SelectedLanguageId = (int)root.Element("language").Attribute("selected-id");
                    response.MultiCity = (bool)root.Element("city").Attribute("multi");
                    response.SelectedCityId = (int)root.Element("city").Attribute("selected-id");
                    response.FirstInstall = (bool)root.Element("first-install").Attribute("value");
                    response.FirstInstallTimestamp = (long)root.Element("first-install").Attribute("timestamp");
                }
                return response;
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Error during parsing RegisterResponse: " + e);
                return null;
            }
        }
    }
}
