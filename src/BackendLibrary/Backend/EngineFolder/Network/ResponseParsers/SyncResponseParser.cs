/*
 * Turns a sync reply into a SyncResponse that describes what the client should change. This covers
 * the points balance, flags, card and section deltas, pending validation results, messages,
 * entered answers, and optional blocks such as promo code, wipe or update. Parse drives
 * everything. ParseCard, ParseSections and ParseMessage build fresh objects, while FindCards and
 * the section removal look ids up in Engine.Model, so the result depends on the model's contents
 * when Parse runs. Absent optional groups give empty lists or unset fields, but a missing or
 * malformed required value makes Parse log the exception and return null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Backend.ModelFolder.Internal;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.Utils.Messages;

namespace BackendLibrary.Backend.EngineFolder.Network.ResponseParsers
{
    //<response type="sync" protocol-version="9" current-server-timestamp="T">
    //<points amount="INT"/>
    //<flags subscription-to-push="BOOL" ask-to-leave-market-feedback="BOOL" user-validated-present="BOOL"
    //       user-validated-bonus-card="BOOL" need-to-update-texts="BOOL" need-to-update-partner-info="BOOL" need-to-update-menu="BOOL"/>
    //<features><feature name="delivery"/>*</features>
    //<shown-cards><add><card/>*</add> <remove><card id="INT"/>*</remove> <update><card/>*</update> <from-hidden><card id="INT"/>*</from-hidden></shown-cards>
    //<hidden-cards><add/> <remove/> <update/> <from-shown/></hidden-cards>
    //<sections><add><section id="INT" version="INT" priority="INT" type="parent|child"/>*</add> <remove/> <update/></sections>
    //<pending-responses><pending-response type="present-validation" card-id="INT" accepted="BOOL" client-timestamp="T"><error-cause>TEXT</error-cause></pending-response>*</pending-responses>
    //<messages><message id="INT" type="text-only|points-only|text-with-points|open-url|make-call|text-with-card|feedback-form"
    //          expiration-timestamp="T" points="INT" card-id="INT" url="URL" phone="PHONE" feedback-type="default"><text/><points-string/></message>*</messages>
    //<entered-answers><answer question-id="INT" type="edit-text">VALUE</answer>*</entered-answers>
    //<promo-code enabled="BOOL"><text-to-ask>TEXT</text-to-ask><text-do-you-have>TEXT</text-do-you-have></promo-code>
    //<start-present id="INT" can-use-now="BOOL"><cant-use-reason>TEXT</cant-use-reason></start-present>
    //<update url="URL"/> <wipe delete-model="BOOL" delete-images="BOOL" delete-logs="BOOL"/> <windows-phone-fixed-section id="INT"/>
    //<invite-friend-promo-code code="INT" expiration-timestamp="T"/>
    //<phone-confirmation required="BOOL" is-confirmed="BOOL"><text-why-confirm>TEXT</text-why-confirm></phone-confirmation>
    //</response>
    public class SyncResponseParser : ResponseParser
    {
        public static SyncResponse Parse(string inputXml)
        {
            try
            {
                // Every exception below, from malformed XML to a missing required attribute or a
                // bad number, lands in the catch, so no partial response is ever returned.
                XElement root = XDocument.Load(new StringReader(inputXml)).Root;
                // flags may be null; Flag then returns false for each flag, as it does for a
                // missing attribute.
                XElement flags = root.Element("flags");
                // shown, hidden and sections may also be null: Children yields nothing for a null
                // group or block, so each delta list comes out empty, never null.
                XElement shown = root.Element("shown-cards");
                XElement hidden = root.Element("hidden-cards");
                XElement sections = root.Element("sections");
                // points and its amount are required. New and updated cards are fresh objects from
                // ParseCard, with unknown kinds left out. Removed and moved cards are looked up by
                // id among the model's cards in the group they leave; for example,
                // <from-hidden><card id="7"/></from-hidden> gives the HiddenCards entry with Id 7,
                // or nothing if there is none. Pending responses need type, card-id, accepted and
                // client-timestamp, and entered answers need type and question-id.
                var response = new SyncResponse
                {
                    ProtocolVersion = (string)root.Attribute("protocol-version"),
                    CurrentServerTimestamp = (long)root.Attribute("current-server-timestamp"),
                    PointsAmount = (int)root.Element("points").Attribute("amount"),
                    SubscriptionToPush = Flag(flags, "subscription-to-push"),
                    AskToLeaveMarketFeedback = Flag(flags, "ask-to-leave-market-feedback"),
                    UserValidatedPresent = Flag(flags, "user-validated-present"),
                    UserValidatedBonusCard = Flag(flags, "user-validated-bonus-card"),
                    NeedToUpdateTexts = Flag(flags, "need-to-update-texts"),
                    NeedToUpdatePartnerInfo = Flag(flags, "need-to-update-partner-info"),
                    NeedToUpdateMenu = Flag(flags, "need-to-update-menu"),
                    ShownAddCards = ParseCards(shown, "add"),
                    ShownRemoveCards = FindCards(shown, "remove", Engine.Model.ShownCards),
                    ShownUpdateCards = ParseCards(shown, "update"),
                    FromHiddenToShownCards = FindCards(shown, "from-hidden", Engine.Model.HiddenCards),
                    HiddenAddCards = ParseCards(hidden, "add"),
                    HiddenRemoveCards = FindCards(hidden, "remove", Engine.Model.HiddenCards),
                    HiddenUpdateCards = ParseCards(hidden, "update"),
                    FromShownToHiddenCards = FindCards(hidden, "from-shown", Engine.Model.ShownCards),
                    SectionsToAdd = ParseSections(sections, "add"),
                    SectionsToUpdate = ParseSections(sections, "update"),
                    // Removed sections are the model's own objects; ids it does not hold are dropped.
                    SectionsToRemove = Children(sections, "remove", "section")
                        .Select(section => Engine.Model.Sections.FirstOrDefault(s => s.Id == (int)section.Attribute("id")))
                        .Where(section => section != null).ToList(),
                    PendingResponses = Children(root, "pending-responses", "pending-response").Select(pending => new PendingResponse(
                        ParseEnum<PendingType>(pending.Attribute("type").Value), (int)pending.Attribute("card-id"),
                        (bool)pending.Attribute("accepted"), (long)pending.Attribute("client-timestamp"),
                        (string)pending.Element("error-cause"))).ToList(),
                    Messages = Children(root, "messages", "message").Select(ParseMessage).ToList(),
                    EnteredAnswers = Children(root, "entered-answers", "answer").Select(answer => EnteredAnswer.ValueOf(answer.Value,
                        ParseEnum<QuestionType>(answer.Attribute("type").Value), (int)answer.Attribute("question-id"))).ToList()
                };
                // Without a features element the client keeps the features it has.
                if (root.Element("features") != null)
                {
                    // An empty <features/> element sets an empty list, which differs from leaving
                    // Features as it was. Every feature element must carry a name.
                    response.Features = Children(root, "features", "feature").Select(feature => feature.Attribute("name").Value).ToList();
                }
                // The loyalty cards come with the other cards and are also handed out on their own.
                var cards = response.ShownAddCards.Concat(response.ShownUpdateCards).Concat(response.HiddenAddCards)
                    .Concat(response.HiddenUpdateCards).ToList();
                // Each loyalty field takes the first card of that class found in shown additions,
                // shown updates, hidden additions, then hidden updates. It stays null when none of
                // these lists has one, and removed or moved cards are not searched.
                response.BonusCard = cards.OfType<BonusCard>().FirstOrDefault();
                response.DiscountCard = cards.OfType<DiscountCard>().FirstOrDefault();
                response.PayWithPointsCard = cards.OfType<PayWithPointsCard>().FirstOrDefault();

                // From here on each block is optional and, when absent, leaves its fields unset.
                // When a block is present, the values read with a non-nullable cast or .Value
                // become required.
                XElement promoCode = root.Element("promo-code");
                if (promoCode != null)
                {
                    // enabled is required once promo-code exists; the two texts may be absent and
                    // give null.
                    response.PromoCodeEnabled = (bool)promoCode.Attribute("enabled");
                    response.TextToAskPromoCode = (string)promoCode.Element("text-to-ask");
                    response.TextDoYouHavePromoCode = (string)promoCode.Element("text-do-you-have");
                }
                XElement startPresent = root.Element("start-present");
                if (startPresent != null)
                {
                    // id and can-use-now are required here, while a missing cant-use-reason gives
                    // null.
                    response.StartPresentId = (int)startPresent.Attribute("id");
                    response.CanUseStartPresentNow = (bool)startPresent.Attribute("can-use-now");
                    response.CantUseStartPresentReason = (string)startPresent.Element("cant-use-reason");
                }
                XElement update = root.Element("update");
                if (update != null)
                {
                    // The url attribute is required; without it the .Value call throws and the
                    // whole response is null.
                    response.UpdateInfo = new UpdateInfo { UpdateUrl = update.Attribute("url").Value };
                }
                XElement wipe = root.Element("wipe");
                if (wipe != null)
                {
                    // Each wipe flag is false unless its attribute says true, so <wipe
                    // delete-images="true"/> sets only DeleteImages.
                    response.Wipe = new Wipe
                    {
                        DeleteModel = Flag(wipe, "delete-model"),
                        DeleteImages = Flag(wipe, "delete-images"),
                        DeleteLogs = Flag(wipe, "delete-logs")
                    };
                }
                XElement fixedSection = root.Element("windows-phone-fixed-section");
                if (fixedSection != null)
                {
                    response.WindowsPhoneFixedSectionId = (int)fixedSection.Attribute("id");
                }
                XElement inviteFriendPromoCode = root.Element("invite-friend-promo-code");
                if (inviteFriendPromoCode != null)
                {
                    // Both code and expiration-timestamp are required. code is read as an int, so
                    // a value outside int range throws OverflowException and voids the response.
                    response.InviteFriendPromoCode = new InviteFriendPromoCode
                    {
                        Code = (int)inviteFriendPromoCode.Attribute("code"),
                        ExpirationTimestamp = (long)inviteFriendPromoCode.Attribute("expiration-timestamp")
                    };
                }
                XElement phoneConfirmation = root.Element("phone-confirmation");
                if (phoneConfirmation != null)
                {
                    // ParsePhoneConfirmation runs only for a present element; otherwise
                    // PhoneConfirmation is left unset.
                    response.PhoneConfirmation = ParsePhoneConfirmation(phoneConfirmation);
                }
                return response;
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Error during parsing SyncResponse: " + e);
                return null;
            }
        }

        /// <summary>
        /// Reads an optional boolean attribute as false unless it is true. For example,
        /// subscription-to-push="1" gives true, and a missing attribute or a null element gives
        /// false. A value such as "yes" throws FormatException, which voids the whole response.
        /// </summary>
        private static bool Flag(XElement element, string name)
        {
            return element != null && (bool?)element.Attribute(name) == true;
        }

        /// <summary>
        /// The items of one delta block, none when the group or the block is absent.
        /// </summary>
        private static IEnumerable<XElement> Children(XElement group, string block, string item)
        {
            // Checks both levels so callers can pass groups taken straight from root.Element
            // without their own null checks.
            if (group == null || group.Element(block) == null)
            {
                return Enumerable.Empty<XElement>();
            }
            return group.Element(block).Elements(item);
        }

        private static List<Card> ParseCards(XElement group, string block)
        {
            // ParseCard returns null for card types it does not handle, and the filter drops those
            // so the list holds no nulls.
            return Children(group, block, "card").Select(ParseCard).Where(card => card != null).ToList();
        }

        /// <summary>
        /// Removed and moved cards are sent by id; they are the model's own objects from the group
        /// they leave. Ids that group does not hold are dropped.
        /// </summary>
        private static List<Card> FindCards(XElement group, string block, List<Card> from)
        {
            // Each id is found by a linear search of the model list, and a card element without an
            // id throws. Two elements with the same id both map to the same model object, so the
            // list can hold it twice.
            return Children(group, block, "card").Select(card => from.FirstOrDefault(c => c.Id == (int)card.Attribute("id")))
                .Where(card => card != null).ToList();
        }

        private static List<Section> ParseSections(XElement group, string block)
        {
            // Each section element becomes a new object; nothing here consults the model.
            return Children(group, block, "section").Select(element =>
            {
                // Any type other than "child", including "parent", yields a ParentSection, and a
                // missing type throws.
                Section section = element.Attribute("type").Value == "child" ? new ChildSection() : (Section)new ParentSection();
                // id, version and priority are all required for sections, unlike cards, where
                // priority falls back to 0.
                section.Id = (int)element.Attribute("id");
                section.Version = (long)element.Attribute("version");
                section.Priority = (int)element.Attribute("priority");
                return section;
            }).ToList();
        }

        private static ServerMessage ParseMessage(XElement message)
        {
            // id is required. A missing expiration means 0 and missing points mean 0, while a
            // missing text or points-string gives null.
            long id = (long)message.Attribute("id");
            long expiration = (long?)message.Attribute("expiration-timestamp") ?? 0;
            string text = (string)message.Element("text");
            int points = (int?)message.Attribute("points") ?? 0;
            string pointsString = (string)message.Element("points-string");
            // text-only, and any type not listed here, falls to the default branch and becomes a
            // text-only message rather than being dropped.
            switch (message.Attribute("type").Value)
            {
                case "points-only":
                    // The text element is not passed for this type, so any text it carries is
                    // ignored.
                    return ServerMessage.CreatePointsOnly(points, pointsString, expiration, id);
                case "text-with-points":
                    return ServerMessage.CreateTextWithPoints(text, points, pointsString, expiration, id);
                // url, phone and card-id are required only for the type that uses them; a missing
                // one throws.
                case "open-url":
                    return ServerMessage.CreateOpenUrl(text, message.Attribute("url").Value, expiration, id);
                case "make-call":
                    return ServerMessage.CreateMakeCall(text, message.Attribute("phone").Value, expiration, id);
                case "text-with-card":
                    return ServerMessage.CreateTextWithCard(text, (int)message.Attribute("card-id"), expiration, id);
                case "feedback-form":
                    // feedback-type defaults to "default" before ParseEnum maps it to
                    // FeedbackType.
                    return ServerMessage.CreateFeedbackForm(ParseEnum<FeedbackType>((string)message.Attribute("feedback-type") ?? "default"),
                        text, expiration, id);
                default:
                    return ServerMessage.CreateTextOnly(text, expiration, id);
            }
        }

        //<card type="present|offer|pay-by-sms|form|invite-friend|bonus-card|discount-card|pay-with-points|pos-on-map|make-call|open-url|
        //            show-qr-code|add-review-tripadvisor|follow-group-vkontakte|follow-group-facebook"
        //      id="INT" version="INT" section-id="INT" priority="INT" expiration-timestamp="T" multiplier="INT"
        //      client-coupon-id="INT" generation-timestamp="T" server-id="INT">
        //<previewtext>TEXT</previewtext> <short-description>TEXT</short-description> <offer-details>HTML</offer-details>
        //... the elements of its type, below ...
        //</card>
        private static Card ParseCard(XElement element)
        {
            Card card;
            // The type attribute is required. Each branch builds the type-specific part, and the
            // shared fields are filled after the switch.
            switch (element.Attribute("type").Value)
            {
                case "present":
                    card = ParsePresent(element);
                    break;
                case "offer":
                    // Both buttons are optional; ParseOpenUrlButton and ParseCallButton return
                    // null for an absent element.
                    card = new Offer
                    {
                        OpenUrlButtonOffer = ParseOpenUrlButton(element.Element("open-url-button-offer")),
                        CallButtonOffer = ParseCallButton(element.Element("call-button-offer"))
                    };
                    break;
                case "pay-by-sms":
                    //<sms-payment-details/> <payment-button-text/> <sms phone="PHONE" prefix="TEXT" min-sum="INT" max-sum="INT"/>
                    XElement sms = element.Element("sms");
                    // The sms element and its phone, min-sum and max-sum are required, while
                    // prefix may be absent and gives null.
                    card = new PayBySmsCard
                    {
                        SmsPaymentDetails = (string)element.Element("sms-payment-details"),
                        PaymentButtonText = (string)element.Element("payment-button-text"),
                        PhoneNumber = sms.Attribute("phone").Value,
                        SmsPrefix = (string)sms.Attribute("prefix"),
                        MinSum = (int)sms.Attribute("min-sum"),
                        MaxSum = (int)sms.Attribute("max-sum")
                    };
                    break;
                case "form":
                    //<header/> <submit-button-text/> <form-questions><question/>*</form-questions>
                    var questions = GetPartnerInfoResponseParser.ParseQuestions(element.Element("form-questions"));
                    // form-questions must exist, since ParseQuestions dereferences it. The
                    // questions are sorted the same way as the partner-info ones.
                    questions.Sort(Question.PriorityComparator);
                    card = new FormCard
                    {
                        Header = (string)element.Element("header"),
                        SubmitButtonText = (string)element.Element("submit-button-text"),
                        FormQuestions = questions
                    };
                    break;
                case "invite-friend":
                    //<wall-text/> <wall-text-twitter/> <lp-link/> <qr-code-link/>
                    card = new InviteFriendCard
                    {
                        WallText = (string)element.Element("wall-text"),
                        WallTextTwitter = (string)element.Element("wall-text-twitter"),
                        LpLink = (string)element.Element("lp-link"),
                        QrCodeLink = (string)element.Element("qr-code-link")
                    };
                    break;
                case "bonus-card":
                    // No type-specific elements are read; only the fields set after the switch
                    // apply.
                    card = new BonusCard();
                    break;
                // The discount element and its value are required, while card-number may be
                // absent.
                case "discount-card":
                    //<discount value="INT" card-number="TEXT"/>
                    card = new DiscountCard
                    {
                        Discount = (int)element.Element("discount").Attribute("value"),
                        CardNumber = (string)element.Element("discount").Attribute("card-number")
                    };
                    break;
                case "pay-with-points":
                    //<short-title/> <description/>
                    card = new PayWithPointsCard
                    {
                        ShortTitle = (string)element.Element("short-title"),
                        Description = (string)element.Element("description")
                    };
                    break;
                case "pos-on-map":
                    // Zero outlet elements give an empty list, as do zero buttons for the two
                    // brand cards below.
                    card = new PosOnMapCard { Outlets = element.Elements("outlet").Select(ParseOutlet).ToList() };
                    break;
                case "make-call":
                    // Every call-button-offer becomes one brand; since each element exists,
                    // ParseCallButton never returns null here.
                    card = new MakeCallCard { Brands = element.Elements("call-button-offer").Select(ParseCallButton).ToList() };
                    break;
                case "open-url":
                    card = new OpenUrlCard { Brands = element.Elements("open-url-button-offer").Select(ParseOpenUrlButton).ToList() };
                    break;
                case "show-qr-code":
                    //<qr-code-string/> <text-to-show/>
                    card = new ShowQRCodeCard
                    {
                        QrCodeString = (string)element.Element("qr-code-string"),
                        TextToShow = (string)element.Element("text-to-show")
                    };
                    break;
                case "add-review-tripadvisor":
                    card = new AddReviewTripadvisorCard { Link = (string)element.Element("link") };
                    break;
                case "follow-group-vkontakte":
                    //<link>GROUP ID</link> <full-link/> <success-message/>
                    card = new FollowGroupVkontakteCard
                    {
                        Link = (string)element.Element("link"),
                        FullLink = (string)element.Element("full-link"),
                        SuccessMessage = (string)element.Element("success-message")
                    };
                    break;
                case "follow-group-facebook":
                    //<group-id/> <full-link/> <success-message/>
                    card = new FollowGroupFacebookCard
                    {
                        GroupId = (string)element.Element("group-id"),
                        FullLink = (string)element.Element("full-link"),
                        SuccessMessage = (string)element.Element("success-message")
                    };
                    break;
                default:
                    // A card kind this client does not know is left out.
                    LpLogger.LOG_W("Unknown card type in sync: " + element.Attribute("type").Value);
                    // Returning here skips the shared fields, and ParseCards then filters the null
                    // out.
                    return null;
            }
            // id and version are required for every card. section-id and priority fall back to 0,
            // and previewtext to null.
            card.Id = (int)element.Attribute("id");
            card.Version = (long)element.Attribute("version");
            card.SectionId = (int?)element.Attribute("section-id") ?? 0;
            card.Priority = (int?)element.Attribute("priority") ?? 0;
            card.PreviewText = (string)element.Element("previewtext");
            // The coupon fields are set only when the card's class derives from Coupon.
            var coupon = card as Coupon;
            if (coupon != null)
            {
                // A missing short-description becomes "", unlike offer-details, which stays null;
                // a missing expiration is 0.
                coupon.ShortDescription = (string)element.Element("short-description") ?? "";
                coupon.OfferDetails = (string)element.Element("offer-details");
                coupon.ExpirationTimestamp = (long?)element.Attribute("expiration-timestamp") ?? 0;
            }
            var loyaltyCard = card as LoyaltyCard;
            if (loyaltyCard != null)
            {
                // multiplier defaults to 1, not to 0 like the other numeric fields.
                // ValidationInformation is read from the card's own attributes.
                loyaltyCard.Multiplier = (int?)element.Attribute("multiplier") ?? 1;
                loyaltyCard.ValidationInformation = ParseValidationInformation(element);
            }
            return card;
        }

        //<coupon-price value="INT" visible="BOOL"/> <custom-text-price/> <move-to-hidden-after-use value="BOOL"/>
        //<digital-validation-code value="CODE" qrcode-string="TEXT"/> <show-timer-on-validation-screen/>
        private static Present ParsePresent(XElement element)
        {
            // coupon-price and its value are required, while visible defaults to true.
            XElement price = element.Element("coupon-price");
            XElement moveToHidden = element.Element("move-to-hidden-after-use");
            XElement code = element.Element("digital-validation-code");
            // move-to-hidden-after-use counts as true when the element is absent, but once present
            // its value attribute is required. Without digital-validation-code both code fields
            // are "". With it, value is required and a missing qrcode-string also gives "",
            // because ?? binds tighter than ?: and so applies to the attribute only. HasCountDown
            // depends only on whether the timer element is present.
            return new Present
            {
                ValidationInformation = ParseValidationInformation(element),
                Price = (int)price.Attribute("value"),
                PriceVisible = (bool?)price.Attribute("visible") ?? true,
                PriceText = (string)element.Element("custom-text-price") ?? "",
                MoveToHiddenAfterUse = moveToHidden == null || (bool)moveToHidden.Attribute("value"),
                DigitalValidationCode = code == null ? "" : code.Attribute("value").Value,
                QrCodeString = code == null ? "" : (string)code.Attribute("qrcode-string") ?? "",
                HasCountDown = element.Element("show-timer-on-validation-screen") != null
            };
        }

        private static ValidationInformation ParseValidationInformation(XElement element)
        {
            // client-coupon-id, generation-timestamp and server-id each fall back to 0 when
            // missing, and all are read from the card element itself.
            return new ValidationInformation((int?)element.Attribute("client-coupon-id") ?? 0,
                (long?)element.Attribute("generation-timestamp") ?? 0, (int?)element.Attribute("server-id") ?? 0);
        }

        //<open-url-button-offer open-in-full-brower="BOOL"><text/><url/></open-url-button-offer>
        private static OfferButtonOpenUrl ParseOpenUrlButton(XElement button)
        {
            // An absent button gives null, and the open-in-full-brower attribute defaults to
            // false.
            return button == null ? null : new OfferButtonOpenUrl((string)button.Element("text"), (string)button.Element("url"),
                (bool?)button.Attribute("open-in-full-brower") ?? false);
        }

        //<call-button-offer><text/><phone/></call-button-offer>
        private static OfferButtonCall ParseCallButton(XElement button)
        {
            return button == null ? null : new OfferButtonCall((string)button.Element("text"), (string)button.Element("phone"));
        }

        //<outlet latitude="DOUBLE" longitude="DOUBLE"><name/><address/><opening-hours/><metro-station/>*<phone to-show="" to-call=""/>*</outlet>
        private static Outlet ParseOutlet(XElement outlet)
        {
            // latitude and longitude are required and parsed as XML doubles, which use a dot as
            // the decimal separator. Each phone needs both to-show and to-call.
            return new Outlet
            {
                Latitude = (double)outlet.Attribute("latitude"),
                Longitude = (double)outlet.Attribute("longitude"),
                Name = (string)outlet.Element("name"),
                Address = (string)outlet.Element("address"),
                OpeningHours = (string)outlet.Element("opening-hours"),
                MetroStations = outlet.Elements("metro-station").Select(station => station.Value).ToList(),
                Phones = outlet.Elements("phone").Select(phone => new Phone(phone.Attribute("to-show").Value, phone.Attribute("to-call").Value)).ToList()
            };
        }
    }
}
