using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
    /// <summary>
    /// Invites friends through a social post with LpLink, or through a QR code with QrCodeLink.
    /// </summary>
    [DataContract]
    public class InviteFriendCard : Card
    {
        [DataMember] public string WallText { get; set; }
        [DataMember] public string WallTextTwitter { get; set; }
        [DataMember] public string LpLink { get; set; }
        [DataMember] public string QrCodeLink { get; set; }
    }
}
