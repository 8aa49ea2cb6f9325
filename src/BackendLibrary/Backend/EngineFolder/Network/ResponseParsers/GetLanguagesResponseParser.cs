/*
 * Reads the list of languages offered to the user, with the text that asks the user to pick one,
 * into a GetLanguagesResponse. Languages keep the server's order. Any exception while reading is
 * logged and gives null.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;

namespace BackendLibrary.Backend.EngineFolder.Network.ResponseParsers
{
    //<response type="get-languages" protocol-version="9" current-server-timestamp="T">
    //<text-to-ask-language>TEXT</text-to-ask-language>
    //<languages><language id="INT" name="NAME"/>*</languages>
    //</response>
    public class GetLanguagesResponseParser : ResponseParser
    {
        public static GetLanguagesResponse Parse(string inputXml)
        {
            try
            {
                XElement root = XDocument.Load(new StringReader(inputXml)).Root;
                // text-to-ask-language is optional and becomes null when missing, but the
                // languages element is required. Each language needs an int id and a name
                // attribute, and one bad entry makes the whole parse return null. An empty
                // languages element gives an empty list.
                return new GetLanguagesResponse
                {
                    ProtocolVersion = (string)root.Attribute("protocol-version"),
                    TextToAskLanguage = (string)root.Element("text-to-ask-language"),
                    Languages = root.Element("languages").Elements("language")
                        .Select(language => new Language { Id = (int)language.Attribute("id"), Name = language.Attribute("name").Value })
                        .ToList()
                };
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Error during parsing GetLanguagesResponse: " + e);
                return null;
            }
        }
    }
}
