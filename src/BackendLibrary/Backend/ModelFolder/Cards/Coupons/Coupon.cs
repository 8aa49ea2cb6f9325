using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
    /// <summary>
    /// Common part of presents, offers and pay-by-SMS cards. A coupon from the delivery menu has
    /// its menu category and is marked FromMenu.
    /// </summary>
    [DataContract]
    public abstract class Coupon : Card
    {
        [DataMember] public string ShortDescription { get; set; }
        [DataMember] public string OfferDetails { get; set; }
        [DataMember] public int CategoryId { get; set; }
        [DataMember] public long ExpirationTimestamp { get; set; }
        [DataMember] public bool FromMenu { get; set; }

        protected Coupon()
        {
        }

        protected Coupon(int id, long version, string previewText, string shortDescription, string offerDetails,
            int priority, int categoryId, long expirationTimestamp)
        {
            Id = id;
            Version = version;
            PreviewText = previewText;
            ShortDescription = shortDescription;
            OfferDetails = offerDetails;
            Priority = priority;
            CategoryId = categoryId;
            ExpirationTimestamp = expirationTimestamp;
        }
    }
}
