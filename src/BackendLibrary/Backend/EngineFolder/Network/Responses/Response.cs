/*
 * Base class for parsed server replies; holds the protocol version string.
 */
namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public abstract class Response
    {
        public string ProtocolVersion { get; set; }
    }
}
