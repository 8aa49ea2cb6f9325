/*
 * A loyalty card that adds a discount value and a card number, both serialized.
 */
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards
{
    [DataContract]
    public class DiscountCard : LoyaltyCard
    {
        [DataMember] public int Discount { get; set; }
        [DataMember] public string CardNumber { get; set; }
    }
}
