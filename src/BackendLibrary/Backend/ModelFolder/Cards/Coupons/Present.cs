using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
    /// <summary>
    /// A present the user gets for points (or for free when the price is 0) and validates with a
    /// QR code or a digital validation code.
    /// </summary>
    [DataContract]
    public class Present : Coupon
    {
        [DataMember] public ValidationInformation ValidationInformation { get; set; }
        [DataMember] public int Price { get; set; }
        [DataMember] public bool PriceVisible { get; set; }
        [DataMember] public string PriceText { get; set; }
        [DataMember] public bool MoveToHiddenAfterUse { get; set; }
        [DataMember] public string DigitalValidationCode { get; set; }
        [DataMember] public bool HasCountDown { get; set; }
        [DataMember] public string QrCodeString { get; set; }

        public Present()
        {
        }

        public Present(int id, long version, string previewText, string shortDescription, string offerDetails,
            int priority, ValidationInformation validationInformation, int price, int categoryId,
            long expirationTimestamp, bool moveToHiddenAfterUse, string priceText, string digitalValidationCode,
            bool hasCountDown, bool priceVisible, string qrCodeString)
            : base(id, version, previewText, shortDescription, offerDetails, priority, categoryId, expirationTimestamp)
        {
            ValidationInformation = validationInformation;
            Price = price;
            MoveToHiddenAfterUse = moveToHiddenAfterUse;
            PriceText = priceText;
            DigitalValidationCode = digitalValidationCode;
            HasCountDown = hasCountDown;
            PriceVisible = priceVisible;
            QrCodeString = qrCodeString;
        }

        public int GetPrice()
        {
            return Price;
        }

        public bool IsCardFromMenu()
        {
            return FromMenu;
        }

        public bool IsCardForPoints()
        {
            return Price > 0;
        }

        /// <summary>
        /// A custom price text wins; otherwise the price in points, with showCoin set, unless the
        /// price is hidden or 0.
        /// </summary>
        public string GetPriceTextToShow(out bool showCoin)
        {
            showCoin = false;
            if (!string.IsNullOrEmpty(PriceText))
            {
                return PriceText;
            }
            if (!PriceVisible || Price == 0)
            {
                return "";
            }
            showCoin = true;
            return Price.ToString();
        }
    }
}
