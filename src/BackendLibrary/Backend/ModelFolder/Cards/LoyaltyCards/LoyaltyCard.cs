using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards
{
    /// <summary>
    /// A card validated by a QR code; Multiplier and ValidationInformation go into the code.
    /// </summary>
    [DataContract]
    public abstract class LoyaltyCard : Card
    {
        [DataMember] public int Multiplier { get; set; }
        [DataMember] public ValidationInformation ValidationInformation { get; set; }

        protected override ImageSize PreviewImageSize
        {
            get { return LpBackend.Instance.PlatformConfiguration.GetLoyalyCardPreviewIconSize(); }
        }
    }
}
