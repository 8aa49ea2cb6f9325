using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards
{
    /// <summary>
    /// Pays a purchase sum, or a part of it, with points.
    /// </summary>
    [DataContract]
    public class PayWithPointsCard : LoyaltyCard
    {
        [DataMember] public string ShortTitle { get; set; }
        [DataMember] public string Description { get; set; }
    }
}
