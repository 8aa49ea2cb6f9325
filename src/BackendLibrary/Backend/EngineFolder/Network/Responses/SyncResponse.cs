/*
 * Bundles everything one sync reply can carry: server time, points, push and update state,
 * start-present and promo-code settings, and card changes. It also holds loyalty cards,
 * pending-action results, messages, entered answers, section changes, and flags telling the client
 * to refetch texts, partner info or menu.
 */
using System.Collections.Generic;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Backend.ModelFolder.Internal;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.Utils.Messages;

namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public class SyncResponse : Response
    {
        public Wipe Wipe;

        public long CurrentServerTimestamp { get; set; }

        public int PointsAmount { get; set; }

        public bool SubscriptionToPush { get; set; }

        public UpdateInfo UpdateInfo { get; set; }

        public int StartPresentId { get; set; }

        public bool CanUseStartPresentNow { get; set; }

        public string CantUseStartPresentReason { get; set; }
        
        public bool AskToLeaveMarketFeedback { get; set; }

        
        /// <summary>
        /// Card changes come per hidden or shown set, and each set is split into add, remove and
        /// update lists.
        /// </summary>
        public List<Card> HiddenAddCards { get; set; }
        public List<Card> HiddenRemoveCards { get; set; }
        public List<Card> HiddenUpdateCards { get; set; }

        /// <summary>
        /// Cards switching from the hidden set to the shown one; FromShownToHiddenCards covers the
        /// reverse direction.
        /// </summary>
        public List<Card> FromHiddenToShownCards { get; set; }

        
        public List<Card> ShownAddCards { get; set; }
        public List<Card> ShownRemoveCards { get; set; }
        public List<Card> ShownUpdateCards { get; set; }

        public List<Card> FromShownToHiddenCards { get; set; }


        public List<string> Features { get; set; }

        public BonusCard BonusCard { get; set; }

        public DiscountCard DiscountCard { get; set; }

        public PayWithPointsCard PayWithPointsCard { get; set; }
        


        /// <summary>
        /// Each entry reports one pending card action by card id, acceptance, client timestamp and
        /// error cause.
        /// </summary>
        public List<PendingResponse> PendingResponses { get; set; }

        public List<ServerMessage> Messages { get; set; }

        public List<EnteredAnswer> EnteredAnswers { get; set; }

        public bool PromoCodeEnabled{ get; set; }

        public string TextToAskPromoCode { get; set; }

        public string TextDoYouHavePromoCode { get; set; }

        public bool UserValidatedPresent { get; set; }

        public bool UserValidatedBonusCard { get; set; }

        // only for WP 

        public int WindowsPhoneFixedSectionId { get; set; }

        // sections
        public List<Section> SectionsToAdd { get; set; }
        public List<Section> SectionsToRemove { get; set; }
        public List<Section> SectionsToUpdate { get; set; }

        /// <summary>
        /// These flags only signal that separate texts, partner-info or menu requests are due; this
        /// class triggers nothing itself.
        /// </summary>
        public bool NeedToUpdateTexts { get; set; }

        public bool NeedToUpdatePartnerInfo { get; set; }

        public bool NeedToUpdateMenu { get; set; }


        public InviteFriendPromoCode InviteFriendPromoCode { get; set; }

        public PhoneConfirmation PhoneConfirmation { get; set; }
    }
}
