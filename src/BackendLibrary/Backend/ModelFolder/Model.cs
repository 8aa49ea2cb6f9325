/*
 * Holds the state saved and loaded as one object, with lookups over it. The constructor starts
 * every list empty and makes one account per social network, and IsModelCorrect checks those
 * lists, since a deserialized model may lack them. AllCards merges the shown and hidden cards with
 * the three loyalty cards, and GetCard searches it before the menu's coupons. Section,
 * MenuCategory and HintsCenter read this state through Engine.Model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Backend.ModelFolder.Internal;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary.SocialNetworks;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// The client's whole state: identity, cards by visibility, sections, menu, partner info and
    /// flags. ModelCache saves it with a DataContractSerializer, so every member to keep is a
    /// DataMember; changes are made under Lock.
    /// </summary>
    [DataContract]
    public class Model
    {
        /// <summary>
        /// Static, so one lock object serves every Model instance.
        /// </summary>
        public static readonly object Lock = new object();

        [DataMember] public string ClientId { get; set; }
        [DataMember] public int PublicId { get; set; }
        [DataMember] public int SelectedCityId { get; set; }
        [DataMember] public int SelectedLanguageId { get; set; }
        [DataMember] public bool MultiCity { get; set; }
        [DataMember] public bool MultiLanguage { get; set; }
        [DataMember] public long TimeDiffClientServer { get; set; }
        [DataMember] public int Points { get; set; }
        [DataMember] public bool SubscriptionToPush { get; set; }
        [DataMember] public List<string> Features { get; set; }
        [DataMember] public PartnerInfo PartnerInfo { get; set; }
        [DataMember] public List<Section> Sections { get; set; }
        [DataMember] public List<Card> ShownCards { get; set; }
        [DataMember] public List<Card> HiddenCards { get; set; }
        [DataMember] public BonusCard BonusCard { get; set; }
        [DataMember] public DiscountCard DiscountCard { get; set; }
        [DataMember] public PayWithPointsCard PayWithPointsCard { get; set; }
        [DataMember] public Menu Menu { get; set; }
        [DataMember] public List<ServerMessage> Messages { get; set; }
        [DataMember] public PhoneConfirmation PhoneConfirmation { get; set; }
        [DataMember] public InviteFriendPromoCode InviteFriendPromoCode { get; set; }
        [DataMember] public string EnteredPromoCode { get; set; }
        [DataMember] public bool DoNotAskUserAboutPromoCodeAnymore { get; set; }
        [DataMember] public bool NeedToAskFeedbackAfterBonuscardValidation { get; set; }
        [DataMember] public bool HasUnsentPersonalInfo { get; set; }
        [DataMember] public bool IsEulaChecked { get; set; }
        [DataMember] public bool UserValidatedBonusCard { get; set; }
        [DataMember] public SocialAccount VkontakteAccount { get; set; }
        [DataMember] public SocialAccount FacebookAccount { get; set; }
        [DataMember] public SocialAccount TwitterAccount { get; set; }
        [DataMember] public SocialAccount OdnoklassnikiAccount { get; set; }
        [DataMember] public List<SocialPost> UserSocialPosts { get; set; }
        [DataMember] public List<HintType> ShownHints { get; set; }
        [DataMember] public List<PendingAction> PendingActions { get; set; }
        [DataMember] public string DeviceToken { get; set; }

        /// <summary>
        /// These defaults hold for models made here; DataContractSerializer does not run
        /// constructors, so a loaded model has only what was stored. Menu, PartnerInfo,
        /// PendingActions and the loyalty cards start null either way.
        /// </summary>
        public Model()
        {
            Features = new List<string>();
            Sections = new List<Section>();
            ShownCards = new List<Card>();
            HiddenCards = new List<Card>();
            Messages = new List<ServerMessage>();
            VkontakteAccount = new SocialAccount(SocialAccount.SocialNetworkType.Vkontakte);
            FacebookAccount = new SocialAccount(SocialAccount.SocialNetworkType.Facebook);
            TwitterAccount = new SocialAccount(SocialAccount.SocialNetworkType.Twitter);
            OdnoklassnikiAccount = new SocialAccount(SocialAccount.SocialNetworkType.Odnoklassniki);
            UserSocialPosts = new List<SocialPost>();
            ShownHints = new List<HintType>();
        }

        /// <summary>
        /// Shown and hidden cards and the loyalty cards, each id once.
        /// </summary>
        public List<Card> AllCards
        {
            get
            {
                // A new list on every read, so adding to it leaves the model unchanged.
                var cards = ShownCards.Concat(HiddenCards).ToList();
                // A loyalty card is added only when non-null and its id is not among the shown and
                // hidden cards: with BonusCard Id 7 and a shown card 7, only the shown one
                // appears.
                cards.AddRange(new Card[] { BonusCard, DiscountCard, PayWithPointsCard }
                    .Where(loyaltyCard => loyaltyCard != null && cards.All(card => card.Id != loyaltyCard.Id)));
                return cards;
            }
        }

        public IEnumerable<Section> SortedSections
        {
            // Lazy and stable: evaluated when enumerated, and equal priorities keep their list
            // order.
            get { return Sections.OrderBy(section => section.Priority); }
        }

        /// <summary>
        /// Only a registered model with all its lists is worth saving or loading.
        /// </summary>
        public static bool IsModelCorrect(Model model)
        {
            // An empty ClientId fails as null does; Menu, PartnerInfo and PendingActions are not
            // checked and may be null.
            return model != null && !string.IsNullOrEmpty(model.ClientId) && model.Features != null
                   && model.Sections != null && model.ShownCards != null && model.HiddenCards != null
                   && model.Messages != null && model.UserSocialPosts != null && model.ShownHints != null;
        }

        public bool IsFeatureActive(string feature)
        {
            // Exact, case-sensitive match on the feature string.
            return Features.Contains(feature);
        }

        /// <summary>
        /// True when every personal info question that takes an answer has one.
        /// </summary>
        public bool AllPersonalInfoEntered()
        {
            if (PartnerInfo == null || PartnerInfo.Questions == null)
            {
                // With no questions there is nothing to enter, so this counts as done.
                return true;
            }
            // TextOnly questions pass without an answer; an answer with null or empty Value counts
            // as missing, so one blank EditText question makes the result false.
            return PartnerInfo.Questions.All(question => question.Type == QuestionType.TextOnly
                || (question.EnteredAnswer != null && !string.IsNullOrEmpty(question.EnteredAnswer.Value)));
        }

        /// <summary>
        /// Looks in all cards, then in the coupons of the menu.
        /// </summary>
        public Card GetCard(int cardId)
        {
            // First match in AllCards order: shown, then hidden, then loyalty cards.
            var card = AllCards.FirstOrDefault(c => c.Id == cardId);
            if (card == null && Menu != null)
            {
                var menuCard = Menu.FindMenuItemById(cardId);
                // A menu item with this id yields its Coupon, which may itself be null.
                card = menuCard == null ? null : menuCard.Coupon;
            }
            return card;
        }

        public Card GetCardFromShown(int cardId)
        {
            // Hidden and loyalty cards are not searched.
            return ShownCards.FirstOrDefault(card => card.Id == cardId);
        }

        public void AddCardToHidden(Card card)
        {
            // No duplicate check, and the card is not taken out of ShownCards.
            HiddenCards.Add(card);
        }
    }
}
