// Stands in for the loyalty platform server: "sync" and "sync-menu", deltas against what the client says it has.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace LpServer
{
    public static class Sync
    {
        /// <summary>
        /// Applies what the client sends (answers, pending actions, posts, push), then answers with
        /// its points, flags, messages and the card and section deltas.
        /// </summary>
        public static XElement Answer(Partner partner, Client client, XElement request)
        {
            foreach (XElement answer in Items(request, "personal-info-answers", "question"))
            {
                client.Answers[(int)answer.Attribute("id")] = answer.Value;
            }
            var pendingResponses = Items(request, "pending-actions", "pending-action").Select(action => Apply(partner, client, action)).ToList();
            client.SocialPosts.AddRange(Items(request, "social-posts", "social-post"));
            XElement push = request.Element("push");
            if (push != null)
            {
                client.SubscribedToPush = (bool)push.Attribute("subscribed");
                client.PushToken = (string)push.Attribute("token");
            }

            XElement shown = Group("shown-cards", "from-hidden"), hidden = Group("hidden-cards", "from-shown");
            var reported = new Dictionary<int, XElement>();
            foreach (XElement card in Items(request, "shown-cards", "card").Concat(Items(request, "hidden-cards", "card")))
            {
                reported[(int)card.Attribute("id")] = card;
            }
            foreach (XElement card in partner.Data.Element("cards").Elements("card"))
            {
                int id = (int)card.Attribute("id");
                XElement to = client.HiddenCards.Contains(id) ? hidden : shown;
                XElement had;
                if (!reported.TryGetValue(id, out had))
                {
                    to.Element("add").Add(card);
                    continue;
                }
                reported.Remove(id);
                XElement from = had.Parent.Name == "hidden-cards" ? hidden : shown;
                bool sameVersion = (long)had.Attribute("version") == (long)card.Attribute("version");
                if (from == to && !sameVersion)
                {
                    to.Element("update").Add(card);
                }
                else if (from != to && sameVersion)
                {
                    to.Elements().Last().Add(IdOnly("card", id));
                }
                else if (from != to)
                {
                    // A card that changes group and version leaves one group and comes anew to the other.
                    from.Element("remove").Add(IdOnly("card", id));
                    to.Element("add").Add(card);
                }
            }
            foreach (XElement gone in reported.Values)
            {
                (gone.Parent.Name == "hidden-cards" ? hidden : shown).Element("remove").Add(IdOnly("card", (int)gone.Attribute("id")));
            }

            XElement menu = partner.Data.Element("menu");
            var flags = new XElement("flags", new XAttribute("subscription-to-push", client.SubscribedToPush),
                new XAttribute("ask-to-leave-market-feedback", client.AskToRate),
                new XAttribute("user-validated-present", client.ValidatedPresent),
                new XAttribute("user-validated-bonus-card", client.ValidatedBonusCard),
                new XAttribute("need-to-update-texts", client.TextsLanguageId != client.LanguageId),
                new XAttribute("need-to-update-partner-info", !client.HasPartnerInfo),
                new XAttribute("need-to-update-menu", client.MenuVersion != (long)menu.Element("version").Attribute("value")
                                                      && partner.Data.Element("features").Elements().Any(f => (string)f.Attribute("name") == "delivery")));
            XElement promoCode = new XElement(partner.Data.Element("promo-code"));
            promoCode.SetAttributeValue("enabled", (bool)promoCode.Attribute("enabled") && !client.UsedPromoCode);
            var messages = new XElement("messages", client.Messages);
            client.Messages.Clear();
            client.AskToRate = false;
            return Partner.Response("sync",
                new XElement("points", new XAttribute("amount", client.Points)),
                flags,
                partner.Data.Element("features"),
                shown,
                hidden,
                Delta("sections", "section", partner.Data.Element("sections").Elements(), Items(request, "sections", "section")),
                new XElement("pending-responses", pendingResponses),
                messages,
                new XElement("entered-answers", client.Answers.Select(answer => new XElement("answer",
                    new XAttribute("question-id", answer.Key), new XAttribute("type", partner.QuestionType(answer.Key)), answer.Value))),
                promoCode,
                client.InviteExpiration > Partner.Now
                    ? new XElement("invite-friend-promo-code", new XAttribute("code", client.InviteCode), new XAttribute("expiration-timestamp", client.InviteExpiration))
                    : null,
                partner.PhoneConfirmation(client));
        }

        /// <summary>
        /// The menu's settings and forms, with its categories and items as deltas.
        /// </summary>
        public static XElement Menu(Partner partner, Client client, XElement request)
        {
            XElement menu = partner.Data.Element("menu");
            client.MenuVersion = (long)menu.Element("version").Attribute("value");
            return Partner.Response("sync-menu", menu.Elements().Select(element =>
            {
                if (element.Name == "categories")
                {
                    return Delta("categories", "category", element.Elements(), Items(request, "categories", "category"));
                }
                return element.Name == "menu-items"
                    ? Delta("menu-items", "menu-item", element.Elements(), Items(request, "menu-items", "menu-item"))
                    : element;
            }));
        }

        private static IEnumerable<XElement> Items(XElement request, string list, string item)
        {
            XElement element = request.Element(list);
            return element == null ? Enumerable.Empty<XElement>() : element.Elements(item);
        }

        private static XElement Group(string name, string moveBlock)
        {
            return new XElement(name, new XElement("add"), new XElement("remove"), new XElement("update"), new XElement(moveBlock));
        }

        private static XElement IdOnly(string name, int id)
        {
            return new XElement(name, new XAttribute("id", id));
        }

        /// <summary>
        /// Entries the client lacks are added, those with another version updated, those the data
        /// no longer has removed. Menu coupons carry their id as "card-id".
        /// </summary>
        private static XElement Delta(string name, string item, IEnumerable<XElement> data, IEnumerable<XElement> reported)
        {
            var versions = reported.ToDictionary(e => (int)e.Attribute("id"), e => (long)e.Attribute("version"));
            var delta = new XElement(name, new XElement("add"), new XElement("remove"), new XElement("update"));
            foreach (XElement entry in data)
            {
                int id = (int)(entry.Attribute("id") ?? entry.Attribute("card-id"));
                long version;
                if (!versions.TryGetValue(id, out version))
                {
                    delta.Element("add").Add(entry);
                }
                else if (version != (long)entry.Attribute("version"))
                {
                    delta.Element("update").Add(entry);
                }
                versions.Remove(id);
            }
            delta.Element("remove").Add(versions.Keys.Select(id => IdOnly(item, id)));
            return delta;
        }

        /// <summary>
        /// Applies one validation the client reports. An action sent again gets the first answer
        /// without being applied twice.
        /// </summary>
        private static XElement Apply(Partner partner, Client client, XElement action)
        {
            string type = action.Attribute("type").Value;
            int cardId = (int)action.Attribute("card-id");
            string key = type + "/" + cardId + "/" + (string)action.Attribute("client-timestamp");
            string error;
            if (!client.DoneActions.TryGetValue(key, out error))
            {
                error = Do(partner, client, type, cardId, (int?)action.Attribute("amount") ?? 0);
                client.DoneActions[key] = error;
                if (error == null)
                {
                    partner.AddMessages(client, type);
                }
            }
            return new XElement("pending-response", new XAttribute("type", type), new XAttribute("card-id", cardId),
                new XAttribute("accepted", error == null), action.Attribute("client-timestamp"),
                error == null ? null : new XElement("error-cause", error));
        }

        private static string Do(Partner partner, Client client, string type, int cardId, int amount)
        {
            XElement card = partner.Card(cardId);
            switch (type)
            {
                case "present-validation":
                case "remote-present-validation":
                    int price = card == null || card.Element("coupon-price") == null ? -1 : (int)card.Element("coupon-price").Attribute("value");
                    if (price < 0 || client.HiddenCards.Contains(cardId))
                    {
                        return "This present is not available.";
                    }
                    if (price > client.Points)
                    {
                        return "Not enough points.";
                    }
                    client.Points -= price;
                    // The first present makes a happy client: the app asks once to rate it.
                    client.AskToRate |= !client.ValidatedPresent;
                    client.ValidatedPresent = true;
                    XElement moveToHidden = card.Element("move-to-hidden-after-use");
                    if (moveToHidden == null || (bool)moveToHidden.Attribute("value"))
                    {
                        client.HiddenCards.Add(cardId);
                    }
                    return null;
                case "bonus-card-validation":
                    int points = amount * partner.Setting("bonus-percent") / 100 * ((int?)card?.Attribute("multiplier") ?? 1);
                    client.Points += points;
                    client.ValidatedBonusCard = true;
                    partner.AddMessage(client, "points-only", null, points);
                    return null;
                case "pay-with-points-validation":
                    if (amount > client.Points)
                    {
                        return "Not enough points.";
                    }
                    client.Points -= amount;
                    return null;
                case "form-submit":
                    return null;
            }
            return "Unknown action.";
        }
    }
}
