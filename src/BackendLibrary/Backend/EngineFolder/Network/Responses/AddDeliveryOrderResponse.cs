/*
 * Reply to a delivery order: whether it was accepted, plus a result text.
 */
namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public class AddDeliveryOrderResponse : Response
    {
        public bool Accepted { get; set; }

        public string ResultText { get; set; }

        public AddDeliveryOrderResponse() { }
    }
}
