/*
 * Reads the server's reply to a log upload, keeping only the protocol version and whether
 * IsAccepted reports the result as accepted.
 */
using System;
using System.IO;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.Backend.EngineFolder.Network.ResponseParsers
{
    //<response type="log" protocol-version="9" current-server-timestamp="T">
    //<result value="accepted"/>
    //</response>
    public class LogResponseParser : ResponseParser
    {
        public static LogResponse Parse(string inputXml)
        {
            try
            {
                XElement root = XDocument.Load(new StringReader(inputXml)).Root;
                return new LogResponse
                {
                    ProtocolVersion = (string)root.Attribute("protocol-version"),
                    Accepted = IsAccepted(root)
                };
            }
            catch (Exception e)
            {
                // Unparsable XML or any other failure is logged and gives null, so callers tell a
                // failed parse from a rejected log by checking for null.
                LpLogger.LOG_E("Error during parsing LogResponse: " + e);
                return null;
            }
        }
    }
}
