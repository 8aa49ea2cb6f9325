using System.Collections.Generic;
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;

namespace BackendLibrary.Backend.ModelFolder.Cards
{
    /// <summary>
    /// A list of brands or outlets to call, one button each.
    /// </summary>
    [DataContract]
    public class MakeCallCard : Card
    {
        [DataMember] public List<OfferButtonCall> Brands { get; set; }
    }
}
