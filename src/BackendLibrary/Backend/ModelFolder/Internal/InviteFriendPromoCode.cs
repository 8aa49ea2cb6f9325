using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Internal
{
    /// <summary>
    /// The promo code a friend enters at first launch, until it expires.
    /// </summary>
    [DataContract]
    public class InviteFriendPromoCode
    {
        [DataMember] public int Code { get; set; }
        [DataMember] public long ExpirationTimestamp { get; set; }
    }
}
