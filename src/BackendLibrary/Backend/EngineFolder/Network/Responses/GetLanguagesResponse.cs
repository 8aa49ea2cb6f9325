/*
 * Reply listing the available languages together with the prompt text for choosing one.
 */
using System.Collections.Generic;
using BackendLibrary.Backend.ModelFolder;

namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public class GetLanguagesResponse : Response
    {
        public string TextToAskLanguage { get; set; }

        public List<Language> Languages { get; set; }
    }
}
