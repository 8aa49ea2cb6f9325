/*
 * Reply listing the available cities together with the text used to ask the user to pick one.
 */
using System.Collections.Generic;
using BackendLibrary.Backend.ModelFolder;

namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public class GetCitiesResponse : Response
    {
        public string TextToAskCity { get; set; }

        public List<City> Cities { get; set; }
    }
}
