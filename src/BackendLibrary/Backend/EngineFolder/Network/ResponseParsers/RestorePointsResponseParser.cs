/*
 * Reads the reply to a restore request into a RestorePointsResponse with the protocol version, a
 * success flag taken from IsAccepted, and a result text. Failures are logged and give null.
 */
using System;
using System.IO;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.Backend.EngineFolder.Network.ResponseParsers
{
    //<response type="restore-account" protocol-version="9" current-server-timestamp="T">
    //<result value="accepted|rejected"/>
    //<result-text>TEXT</result-text>
    //</response>
    public class RestorePointsResponseParser : ResponseParser
    {
        public static RestorePointsResponse Parse(string inputXml)
        {
            try
            {
                XElement root = XDocument.Load(new StringReader(inputXml)).Root;
                // Text is never null, because an absent result-text becomes "". The root's type
                // attribute is not read, so the caller must choose the matching parser.
                return new RestorePointsResponse
                {
                    ProtocolVersion = (string)root.Attribute("protocol-version"),
                    Success = IsAccepted(root),
                    Text = (string)root.Element("result-text") ?? ""
                };
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Error during parsing RestorePointsResponse: " + e);
                return null;
            }
        }
    }
}
