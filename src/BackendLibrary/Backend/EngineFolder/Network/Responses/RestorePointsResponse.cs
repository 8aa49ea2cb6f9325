/*
 * Reply to a restore request: a success flag and an accompanying text.
 */
namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public class RestorePointsResponse : Response
    {
        public bool Success { get; set; }

        public string Text { get; set; }

    }

    
}
