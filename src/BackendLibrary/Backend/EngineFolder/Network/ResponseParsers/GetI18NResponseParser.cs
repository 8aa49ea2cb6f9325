/*
 * Reads the server's text table into a GetI18NResponse, filling a ServerTexts with one entry per
 * text element, keyed by its id attribute. Any exception while reading is logged and gives null.
 */
using System;
using System.IO;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Utils.i18n;

namespace BackendLibrary.Backend.EngineFolder.Network.ResponseParsers
{
    //<response type="get-i18n" protocol-version="9" current-server-timestamp="T">
    //<texts><text id="OK">TEXT</text>*</texts>
    //</response>
    public class GetI18NResponseParser : ResponseParser
    {
        public static GetI18NResponse Parse(string inputXml)
        {
            try
            {
                XElement root = XDocument.Load(new StringReader(inputXml)).Root;
                var texts = new ServerTexts();
                // The texts element is required; without it this line throws and the method
                // returns null.
                foreach (XElement text in root.Element("texts").Elements("text"))
                {
                    // XElement.Value joins all text under the element, so any nested markup in a
                    // text is dropped and only its characters are kept. A text without an id
                    // attribute throws.
                    texts.Texts.Add(text.Attribute("id").Value, text.Value);
                }
                return new GetI18NResponse
                {
                    ProtocolVersion = (string)root.Attribute("protocol-version"),
                    ServerTexts = texts
                };
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Error during parsing GetI18NResponse: " + e);
                return null;
            }
        }
    }
}
