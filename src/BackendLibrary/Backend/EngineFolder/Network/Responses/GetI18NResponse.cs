/*
 * Reply wrapping the server-provided ServerTexts used for localisation.
 */
using BackendLibrary.Utils.i18n;

namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public class GetI18NResponse : Response
    {
        public ServerTexts ServerTexts { get; set; }
    }
}
