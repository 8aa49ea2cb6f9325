/*
 * A coupon with two optional action buttons. The full constructor passes the shared coupon fields
 * to Coupon and stores only the buttons itself, and either button may be null. The parameterless
 * constructor leaves every field at its default.
 */
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
    /// <summary>
    /// A promotional offer, with an optional "open URL" or "call" button.
    /// </summary>
    [DataContract]
    public class Offer : Coupon
    {
        [DataMember] public OfferButtonOpenUrl OpenUrlButtonOffer { get; set; }
        [DataMember] public OfferButtonCall CallButtonOffer { get; set; }

        public Offer()
        {
        }

        public Offer(int id, long version, string previewText, string shortDescription, string offerDetails,
            int priority, int categoryId, long expirationTimestamp, OfferButtonOpenUrl openUrlButton,
            OfferButtonCall callButton)
            : base(id, version, previewText, shortDescription, offerDetails, priority, categoryId, expirationTimestamp)
        {
            OpenUrlButtonOffer = openUrlButton;
            CallButtonOffer = callButton;
        }
    }
}
