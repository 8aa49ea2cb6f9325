/*
 * Wraps either a menu item or a coupon and forwards the shared fields to whichever one is set,
 * reading the coupon whenever MenuItem is null. The kind, the price visibility and the price text
 * depend on which object is held and, for a coupon, on whether it is a Present. Preview and big
 * images are created on first access, typed by the held kind and sized from the platform
 * configuration, and then reused.
 */
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;

namespace BackendLibrary.Backend.ModelFolder.Cards
{
    /// <summary>
    /// An entry of the delivery menu: either a plain menu item or a coupon (offer or present).
    /// OrderCount is how many of it are in the cart.
    /// </summary>
    [DataContract]
    public class MenuCard
    {
        /// <summary>
        /// Cached per card, so repeated reads return the same LPImage together with any bytes
        /// loaded into it.
        /// </summary>
        private LPImage _previewImage;
        private LPImage _bigImage;

        [DataMember] public MenuItem MenuItem { get; private set; }
        [DataMember] public Coupon Coupon { get; private set; }
        [DataMember] public int OrderCount { get; set; }

        public MenuCard(MenuItem item)
        {
            MenuItem = item;
        }

        public MenuCard(Coupon coupon)
        {
            Coupon = coupon;
            // Sets the flag on the passed coupon object itself, so Present.IsCardFromMenu returns
            // true for it afterwards.
            coupon.FromMenu = true;
        }

        /// <summary>
        /// With MenuItem null these forwarders read Coupon, so a card made from a null item throws
        /// NullReferenceException on these reads.
        /// </summary>
        public int Id
        {
            get { return MenuItem != null ? MenuItem.Id : Coupon.Id; }
        }

        public long Version
        {
            get { return MenuItem != null ? MenuItem.Version : Coupon.Version; }
        }

        public int CategoryId
        {
            get { return MenuItem != null ? MenuItem.CategoryId : Coupon.CategoryId; }
        }

        public int Priority
        {
            get { return MenuItem != null ? MenuItem.Priority : Coupon.Priority; }
        }

        public string PreviewText
        {
            get { return MenuItem != null ? MenuItem.PreviewText : Coupon.PreviewText; }
        }

        public string Description
        {
            // For a coupon, OfferDetails is preferred and ShortDescription is used only when
            // OfferDetails is null; an empty OfferDetails is still returned.
            get { return MenuItem != null ? MenuItem.Description : Coupon.OfferDetails ?? Coupon.ShortDescription; }
        }

        public MenuCardType MenuCardType
        {
            get
            {
                if (MenuItem != null)
                {
                    return MenuCardType.MenuItem;
                }
                // Any coupon that is not a Present, PayBySmsCard for example, is reported as
                // Offer.
                return Coupon is Present ? MenuCardType.Present : MenuCardType.Offer;
            }
        }

        public bool PriceVisible
        {
            // Coupons that are not presents always report false.
            get { return MenuItem != null ? MenuItem.PriceVisible : Coupon is Present && (Coupon as Present).PriceVisible; }
        }

        public string PriceWithCurrency
        {
            get
            {
                if (MenuItem == null)
                {
                    return null;
                }
                var partnerInfo = Engine.Model.PartnerInfo;
                // For example, a price of 250 with currency "RUB" gives "250 RUB", and without
                // partner info the result is just "250".
                return MenuItem.Price + (partnerInfo == null ? "" : " " + partnerInfo.Currency);
            }
        }

        /// <summary>
        /// A present shows its price in points, with useCoins set; a menu item its price with the
        /// currency; an offer nothing.
        /// </summary>
        public string GetPriceTextToShow(out bool useCoins)
        {
            useCoins = false;
            // For a present, the present's own rule decides and may set useCoins; otherwise
            // useCoins stays false.
            if (Coupon is Present)
            {
                return (Coupon as Present).GetPriceTextToShow(out useCoins);
            }
            // An offer yields "", because PriceWithCurrency is null when there is no menu item.
            return PriceWithCurrency ?? "";
        }

        public LPImage PreviewImage
        {
            get
            {
                // The image type follows the held kind, and MenuItemId is set from Id, which is
                // the coupon's id for coupon cards.
                return _previewImage ?? (_previewImage = new LPImage(
                    MenuItem != null ? LPImageType.MenuItemImagePreview : LPImageType.MenuCardPreview,
                    LpBackend.Instance.PlatformConfiguration.GetMenuItemPreviewImage()) { MenuItemId = Id });
            }
        }

        public LPImage BigImage
        {
            get
            {
                // Same lazy pattern as PreviewImage, using the big-image type and size.
                return _bigImage ?? (_bigImage = new LPImage(
                    MenuItem != null ? LPImageType.MenuItemImageBig : LPImageType.MenuCardBig,
                    LpBackend.Instance.PlatformConfiguration.GetMenuItemBigImageSize()) { MenuItemId = Id });
            }
        }
    }
}
