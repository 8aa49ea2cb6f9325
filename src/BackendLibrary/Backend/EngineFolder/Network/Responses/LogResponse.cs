/*
 * Reply to a log submission, reporting only whether it was accepted.
 */
namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public class LogResponse : Response
    {
        public bool Accepted { get; set; }
    }
}
