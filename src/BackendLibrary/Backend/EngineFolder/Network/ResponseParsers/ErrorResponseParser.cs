/*
 * Reads a server error reply into an ErrorResponse: the error type, the optional server root and,
 * when an update element is present, the update URL. Everything is taken from the error element
 * under the root. A missing error element or type attribute, or any other exception, is logged and
 * gives null.
 */
using System;
using System.IO;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;

namespace BackendLibrary.Backend.EngineFolder.Network.ResponseParsers
{
    //<response type="error" protocol-version="9" current-server-timestamp="T">
    //<error type="not-registered|bad-request|bad-server|internal-error|force-update" server-root="URL">
    //<update url="URL"/>
    //</error>
    //</response>
    public class ErrorResponseParser : ResponseParser
    {
        public static ErrorResponse Parse(string inputXml)
        {
            try
            {
                // If the root has no error element, error is null and the next line throws, which
                // the catch turns into null.
                XElement error = XDocument.Load(new StringReader(inputXml)).Root.Element("error");
                XElement update = error.Element("update");
                // The protocol version is read from the error element's parent, which is the root.
                // A missing server-root gives null. An update element without a url attribute
                // throws and makes the whole parse fail.
                return new ErrorResponse
                {
                    ProtocolVersion = (string)error.Parent.Attribute("protocol-version"),
                    ErrorType = ParseEnum<ErrorType>(error.Attribute("type").Value),
                    ServerRoot = (string)error.Attribute("server-root"),
                    UpdateInfo = update == null ? null : new UpdateInfo { UpdateUrl = update.Attribute("url").Value }
                };
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Error during parsing ErrorResponse: " + e);
                return null;
            }
        }
    }
}
