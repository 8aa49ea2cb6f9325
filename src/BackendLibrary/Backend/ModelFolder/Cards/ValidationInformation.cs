using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards
{
    /// <summary>
    /// Identifies one issued coupon in the QR code; all 0 when the server sent none.
    /// </summary>
    [DataContract]
    public class ValidationInformation
    {
        [DataMember] public int ClientCouponId { get; set; }
        [DataMember] public long GenerationTimestamp { get; set; }
        [DataMember] public int ServerId { get; set; }

        public ValidationInformation(int clientCouponId, long generationTimestamp, int serverId)
        {
            ClientCouponId = clientCouponId;
            GenerationTimestamp = generationTimestamp;
            ServerId = serverId;
        }
    }
}
