/*
 * Reads the list of cities offered to the user, with the text that asks the user to pick one, into
 * a GetCitiesResponse. Cities keep the order in which the server lists them. Any exception while
 * reading is logged and gives null.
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
    //<response type="get-cities" protocol-version="9" current-server-timestamp="T">
    //<text-to-ask-city>TEXT</text-to-ask-city>
    //<cities><city id="INT" name="NAME"/>*</cities>
    //</response>
    public class GetCitiesResponseParser : ResponseParser
    {
        public static GetCitiesResponse Parse(string inputXml)
        {
            try
            {
                XElement root = XDocument.Load(new StringReader(inputXml)).Root;
                // text-to-ask-city is optional and becomes null when missing, but the cities
                // element is required. An empty cities element gives an empty list. Each city
                // needs an int id and a name, and one bad city makes the whole parse return null.
                return new GetCitiesResponse
                {
                    ProtocolVersion = (string)root.Attribute("protocol-version"),
                    TextToAskCity = (string)root.Element("text-to-ask-city"),
                    Cities = root.Element("cities").Elements("city")
                        .Select(city => new City { Id = (int)city.Attribute("id"), Name = city.Attribute("name").Value })
                        .ToList()
                };
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Error during parsing GetCitiesResponse: " + e);
                return null;
            }
        }
    }
}
