/*
 * Reply carrying a generated integer promo code and its expiration timestamp.
 */
namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public class GeneratePromoCodeResponse : Response
    {
        public int Code { get; set; }

        public long ExpirationTimestamp { get; set; }
    }
}
