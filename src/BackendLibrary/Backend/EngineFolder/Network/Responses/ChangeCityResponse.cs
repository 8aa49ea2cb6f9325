/*
 * Reply to a city change, carrying the client's public id and client id.
 */
namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public class ChangeCityResponse : Response
    {
        public int PublicId { get; set; }

        public string ClientId { get; set; }
    }
}
