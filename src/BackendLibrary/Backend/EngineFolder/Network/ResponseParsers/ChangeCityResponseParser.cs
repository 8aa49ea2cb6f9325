/*
 * Reads the server's reply to a city change into a ChangeCityResponse carrying the client id and
 * public id the server returns. Any failure to load or read the XML is logged and gives null.
 */
using System;
using System.IO;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.Backend.EngineFolder.Network.ResponseParsers
{
    //<response type="change-city" protocol-version="9" current-server-timestamp="T">
    //<client id="ID" public-id="INT"/>
    //</response>
    public class ChangeCityResponseParser : ResponseParser
    {
        public static ChangeCityResponse Parse(string inputXml)
        {
            try
            {
                XElement root = XDocument.Load(new StringReader(inputXml)).Root;
                // The client element and both of its attributes are required: a missing one throws
                // and the method returns null, and so does a public-id that does not parse as an
                // int.
                return new ChangeCityResponse
                {
                    ProtocolVersion = (string)root.Attribute("protocol-version"),
                    ClientId = root.Element("client").Attribute("id").Value,
                    PublicId = (int)root.Element("client").Attribute("public-id")
                };
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Error during parsing ChangeCityResponse: " + e);
                return null;
            }
        }
    }
}
