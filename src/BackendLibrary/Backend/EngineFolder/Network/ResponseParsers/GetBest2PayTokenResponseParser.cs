/*
 * Reads the reply that carries a payment token into a GetBest2PayTokenResponse. A load failure or
 * a missing token element or value attribute is logged and gives null.
 */
using System;
using System.IO;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.Backend.EngineFolder.Network.ResponseParsers
{
    //<response type="get-best2pay-token" protocol-version="9" current-server-timestamp="T">
    //<token value="TOKEN"/>
    //</response>
    public class GetBest2PayTokenResponseParser : ResponseParser
    {
        public static GetBest2PayTokenResponse Parse(string inputXml)
        {
            try
            {
                XElement root = XDocument.Load(new StringReader(inputXml)).Root;
                // The token is kept as the raw attribute string and is not checked for emptiness,
                // so an empty value attribute gives an empty Token.
                return new GetBest2PayTokenResponse
                {
                    ProtocolVersion = (string)root.Attribute("protocol-version"),
                    Token = root.Element("token").Attribute("value").Value
                };
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Error during parsing GetBest2PayTokenResponse: " + e);
                return null;
            }
        }
    }
}
