/*
 * Builds the plain-text QR payload for four card kinds and returns it encrypted by
 * QRCodeEncrypter. Each public generator fills a fixed, dot-separated field list and leaves the
 * fields unused by its kind as 0. GenerateQrCodeBits renders any such string into a 300×300 QR
 * matrix with ZXing.
 */
using System.Collections.Generic;
using System.Text;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

namespace BackendLibrary.Backend.Utils
{
    public class OldQRCodeGenerator
    {
        /// <summary>
        /// This must equal QRCodeEncrypter's Prefix, because Encrypt throws when the source string
        /// does not start with it.
        /// </summary>
        private const string Prefix = "QrCoDe";
        private const int Version = 3;
        
        /// <summary>
        /// These codes go into the third field of the payload and identify which generator built
        /// it.
        /// </summary>
        private const int BonusCardType = 1;
        private const int DiscountCardType = 2;
        private const int PresentType = 3;
        private const int PayWithPointsCardType = 4;

        public static string GenerateBonusCardQrcodeString(int cardId, int amount, int multiplier,
            ValidationInformation validationInformation, long timestamp)
        {
            return GenerateEncryptedQrCode(BonusCardType, cardId, validationInformation, amount, 0, multiplier,
                timestamp);
        }

        public static string GenerateDiscountCardQrcodeString(int cardId, int discount,
            ValidationInformation validationInformation, long timestamp)
        {
            return GenerateEncryptedQrCode(DiscountCardType, cardId, validationInformation, 0, discount, 0, timestamp);
        }

        public static string GeneratePresentCardQrcodeString(int cardId,
            ValidationInformation validationInformation, long timestamp)
        {
            return GenerateEncryptedQrCode(PresentType, cardId, validationInformation, 0, 0, 0, timestamp);
        }

        /// <summary>
        /// pointsSpent goes into the discount slot, because GenerateEncryptedQrCode has no separate
        /// points parameter.
        /// </summary>
        public static string GeneratePayWithPointsCardQrcodeString(int cardId, int amount, int multiplier,
            ValidationInformation validationInformation, int pointsSpent, long timestamp)
        {
            return GenerateEncryptedQrCode(PayWithPointsCardType, cardId, validationInformation, amount, pointsSpent,
                multiplier, timestamp);
        }

        /// <summary>
        /// Produces 13 fields, each followed by a dot except the last: prefix, version, type,
        /// partner id, server id, public id, card id, client coupon id, amount, discount,
        /// multiplier, timestamp and generation timestamp. For example, "QrCoDe.3.2.….0.15.0.…" is
        /// a discount card with discount 15.
        /// </summary>
        private static string GenerateQrCode(int cardType, int cardId, ValidationInformation validationInformation,
            int amount, int discount, int multiplier, long timestamp)
        {
            var str = new StringBuilder();
            str.Append(Prefix).Append(".");
            str.Append(Version).Append(".");
            str.Append(cardType).Append(".");
            str.Append(Engine.PersistenceFields.PartnerId).Append(".");
            str.Append(validationInformation.ServerId).Append(".");
            str.Append(Engine.Model.PublicId).Append(".");
            str.Append(cardId).Append(".");
            str.Append(validationInformation.ClientCouponId).Append(".");
            str.Append(amount).Append(".");
            str.Append(discount).Append(".");
            str.Append(multiplier).Append(".");
            str.Append(timestamp).Append(".");
            // There is no trailing dot, so the encrypted output's last symbol comes from a digit
            // of the generation timestamp.
            str.Append(validationInformation.GenerationTimestamp);
            return str.ToString();
        }

        private static string GenerateEncryptedQrCode(int cardType, int cardId, ValidationInformation validationInformation,
            int amount, int discount, int multiplier, long timestamp)
        {
            var srcString = GenerateQrCode(cardType, cardId, validationInformation, amount, discount, multiplier, timestamp);
            return QRCodeEncrypter.Encrypt(srcString);
        }

        /// <summary>
        /// Uses ISO-8859-1 and the lowest error-correction level, L, which gives the most data
        /// capacity at a fixed 300×300 size.
        /// </summary>
        public static BitMatrix GenerateQrCodeBits(string qrString)
		{
			var hints = new Dictionary<EncodeHintType, object>
			{
				{EncodeHintType.CHARACTER_SET, "ISO-8859-1"},
				{EncodeHintType.ERROR_CORRECTION, ErrorCorrectionLevel.L}
			};
			QRCodeWriter qrCodeWriter = new QRCodeWriter();
            return qrCodeWriter.encode(qrString, BarcodeFormat.QR_CODE, 300, 300, hints);
        }
    }
}
