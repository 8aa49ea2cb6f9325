using System.Collections.Generic;
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;

namespace BackendLibrary.Backend.ModelFolder.Cards
{
    /// <summary>
    /// A list of brands or links to open, one button each.
    /// </summary>
    [DataContract]
    public class OpenUrlCard : Card
    {
        [DataMember] public List<OfferButtonOpenUrl> Brands { get; set; }
    }
}
