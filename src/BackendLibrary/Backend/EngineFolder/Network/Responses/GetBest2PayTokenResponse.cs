/*
 * Reply carrying a single Best2Pay token string.
 */
namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public class GetBest2PayTokenResponse : Response
    {
        public string Token { get; set; }
    }
}
