/*
 * Base of every cached or parsed main-screen card, saved through data contract serialization. The
 * KnownType list lets a Card-typed value be written and read back as any listed subclass. Image
 * sizes come from the platform configuration, and subclasses may override only the preview size.
 */
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;

namespace BackendLibrary.Backend.ModelFolder.Cards
{
    /// <summary>
    /// A card of the main screen. It is shown in the section with SectionId, ordered by Priority.
    /// Its images are made on first use, so cards built by the parsers and cards loaded from the
    /// cache get them alike.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Present))]
    [KnownType(typeof(Offer))]
    [KnownType(typeof(PayBySmsCard))]
    [KnownType(typeof(FormCard))]
    [KnownType(typeof(InviteFriendCard))]
    [KnownType(typeof(BonusCard))]
    [KnownType(typeof(DiscountCard))]
    [KnownType(typeof(PayWithPointsCard))]
    [KnownType(typeof(PosOnMapCard))]
    [KnownType(typeof(MakeCallCard))]
    [KnownType(typeof(OpenUrlCard))]
    [KnownType(typeof(ShowQRCodeCard))]
    [KnownType(typeof(AddReviewTripadvisorCard))]
    [KnownType(typeof(FollowGroupVkontakteCard))]
    [KnownType(typeof(FollowGroupFacebookCard))]
    public abstract class Card
    {
        /// <summary>
        /// Not data members, so they are not saved; after a load each image is rebuilt on first
        /// access.
        /// </summary>
        private LPImage _previewImage;
        private LPImage _frontsideImage;

        [DataMember] public int Id { get; set; }
        [DataMember] public long Version { get; set; }
        [DataMember] public int SectionId { get; set; }
        [DataMember] public int Priority { get; set; }
        [DataMember] public string PreviewText { get; set; }

        public LPImage PreviewImage
        {
            get
            {
                // The image keeps the Id the card had on its first access.
                return _previewImage ?? (_previewImage = new LPImage(LPImageType.CardPreview, PreviewImageSize) { CardId = Id });
            }
        }

        public LPImage FrontsideImage
        {
            get
            {
                // The configured size is read once, at first access.
                return _frontsideImage ?? (_frontsideImage = new LPImage(LPImageType.CardImage,
                    LpBackend.Instance.PlatformConfiguration.GetCardImageSize()) { CardId = Id });
            }
        }

        /// <summary>
        /// LoyaltyCard overrides this with its own preview size.
        /// </summary>
        protected virtual ImageSize PreviewImageSize
        {
            get { return LpBackend.Instance.PlatformConfiguration.GetPreviewIconSize(); }
        }

        public override string ToString()
        {
            // For example, "Present 12 v3" for a Present with Id 12 and Version 3.
            return GetType().Name + " " + Id + " v" + Version;
        }
    }
}
