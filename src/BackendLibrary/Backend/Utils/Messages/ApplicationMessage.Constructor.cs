/*
 * Part of ApplicationMessage: the constructor hands the fields every message has to the base class
 * and keeps the kind-specific ones, and VisualType chooses the frontend view from which of those
 * are set.
 */
using System.Collections.Generic;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;

namespace BackendLibrary.Backend.Utils.Messages
{
    public partial class ApplicationMessage
    {
        /// <summary>
        /// Only the first five arguments are always needed; the rest fit particular message kinds.
        /// The text field hint is left to the frontend's view.
        /// </summary>
        public ApplicationMessage(MessageLogicType logicType, string text, string positiveButtonText,
            PositiveButtonClick positiveButtonClick, NegativeButtonClick negativeButtonClick,
            string beelineUri = null, Present presentToRedeem = null, Present presentToLeaveValidationScreen = null,
            string textFieldHint = null, string doNotDisturbText = null, List<Language> languages = null,
            List<City> cities = null, string negativeButtonText = null, UpdateInfo updateInfo = null,
            PayBySmsCard payBySmsCard = null, List<string> selectionList = null, List<string> deliveryOptions = null)
            : base(logicType, text, 0, positiveButtonText, positiveButtonClick, negativeButtonClick, negativeButtonText, -1)
        {
            // Optional arguments are stored as given, so an omitted one is null here.
            BeelineUri = beelineUri;
            PresentToRedeem = presentToRedeem;
            PresentToLeaveValidationScreen = presentToLeaveValidationScreen;
            DoNotDisturbText = doNotDisturbText;
            Languages = languages;
            Cities = cities;
            UpdateInfo = updateInfo;
            PayBySmsCard = payBySmsCard;
            SelectionList = selectionList;
            DeliveryOptions = deliveryOptions;
        }

        public override MessageVisualType VisualType
        {
            get
            {
                // A selection list wins: a message with both a list and DoNotDisturbText still
                // shows as a selection, and an empty list counts too.
                if (SelectionList != null)
                {
                    return MessageVisualType.MessageWithSelection;
                }
                // Only a null DoNotDisturbText leaves the choice to the base class.
                return DoNotDisturbText != null ? MessageVisualType.MessageWithCheckBox : base.VisualType;
            }
        }
    }
}
