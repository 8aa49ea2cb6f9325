// Stands in for the loyalty platform server: the partner's data and clients, one method per request type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace LpServer
{
    public class Partner
    {
        private static readonly Random Random = new Random();

        public readonly XElement Data;
        public readonly Dictionary<string, Client> Clients = new Dictionary<string, Client>();
        public readonly List<XElement> Logs = new List<XElement>();
        private readonly Dictionary<string, long> _devices = new Dictionary<string, long>();
        private int _nextPublicId = 1001;
        private long _nextMessageId = 1;
        private int _nextOrderNumber = 1;

        public Partner(XElement data)
        {
            Data = data;
        }

        public static long Now
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
        }

        public int Setting(string name)
        {
            return (int)Data.Attribute(name);
        }

        public XElement Card(int id)
        {
            return Data.Element("cards").Elements("card").FirstOrDefault(card => (int)card.Attribute("id") == id);
        }

        public string QuestionType(int id)
        {
            var question = Data.Descendants("question").FirstOrDefault(q => (int)q.Attribute("id") == id);
            return question == null ? "edit-text" : question.Attribute("type").Value;
        }

        /// <summary>
        /// Answers one request; a request with an unknown client or a missing part gets an "error".
        /// </summary>
        public XElement Answer(XElement request)
        {
            string type = (string)request.Attribute("type");
            try
            {
                if (type == "register")
                {
                    return Register(request);
                }
                if (type == "log")
                {
                    // Crash logs may come before the app has a client id.
                    Logs.Add(request);
                    return Response("log", Result(true));
                }
                Client client;
                if (!Clients.TryGetValue((string)request.Attribute("client-id") ?? "", out client))
                {
                    return Error("not-registered");
                }
                switch (type)
                {
                    case "sync":
                        return Sync.Answer(this, client, request);
                    case "sync-menu":
                        return Sync.Menu(this, client, request);
                    case "get-languages":
                        return Response(type, new XElement("text-to-ask-language", (string)Data.Element("languages").Attribute("text-to-ask")),
                            new XElement("languages", Data.Element("languages").Elements()));
                    case "get-cities":
                        return Response(type, new XElement("text-to-ask-city", (string)Data.Element("cities").Attribute("text-to-ask")),
                            new XElement("cities", Data.Element("cities").Elements()));
                    case "get-i18n":
                        return Texts(client);
                    case "get-partner-info":
                        client.HasPartnerInfo = true;
                        return Response(type, new XElement("partner", Data.Attribute("id")), Data.Element("partner-info").Elements());
                    case "change-city":
                        client.CityId = Choose(request, "chosen-city-id", "cities");
                        return Response(type, ClientElement(client));
                    case "change-language":
                        client.LanguageId = Choose(request, "chosen-language-id", "languages");
                        return Response(type);
                    case "check-promo-code":
                        return CheckPromoCode(client, request.Attribute("user-entered-promo-code").Value.Trim());
                    case "generate-invite-friend-promo-code":
                        return GeneratePromoCode(client);
                    case "request-phone-confirmation-sms-code":
                        return RequestSmsCode(client, request.Attribute("phone").Value);
                    case "confirm-phone":
                        return ConfirmPhone(client, request.Attribute("user-entered-confirmation-code").Value);
                    case "restore-account":
                        return RestoreAccount(client, (string)request.Element("email"), (string)request.Element("phone"));
                    case "add-delivery-order":
                        return AddDeliveryOrder(client, request);
                    case "submit-form":
                        return SubmitForm(client, request);
                    case "get-best2pay-token":
                        client.PaymentToken = Guid.NewGuid().ToString("N");
                        return Response(type, new XElement("token", new XAttribute("value", client.PaymentToken)));
                }
            }
            catch (Exception e) when (e is NullReferenceException || e is FormatException || e is ArgumentException
                                      || e is InvalidOperationException || e is OverflowException)
            {
                Console.WriteLine("bad " + type + " request: " + e.Message);
            }
            return Error("bad-request");
        }

        public static XElement Response(string type, params object[] content)
        {
            return new XElement("response", new XAttribute("type", type), new XAttribute("protocol-version", "9"),
                new XAttribute("current-server-timestamp", Now), content);
        }

        private static XElement[] Result(bool accepted, string text = null)
        {
            return Result(accepted ? "accepted" : "rejected", text);
        }

        private static XElement[] Result(string value, string text)
        {
            return new[] { new XElement("result", new XAttribute("value", value)), text == null ? null : new XElement("result-text", text) };
        }

        private static XElement Error(string type)
        {
            return Response("error", new XElement("error", new XAttribute("type", type)));
        }

        public void AddMessage(Client client, string type, string text, int points = 0)
        {
            client.Messages.Add(new XElement("message", new XAttribute("id", _nextMessageId++), new XAttribute("type", type),
                new XAttribute("points", points), new XElement("text", text), new XElement("points-string", points + " points")));
        }

        /// <summary>
        /// The partner's messages sent after an action of this type was accepted.
        /// </summary>
        public void AddMessages(Client client, string action)
        {
            foreach (XElement message in Data.Elements("messages").Elements().Where(m => (string)m.Attribute("on") == action))
            {
                var copy = new XElement(message);
                copy.SetAttributeValue("on", null);
                copy.SetAttributeValue("id", _nextMessageId++);
                client.Messages.Add(copy);
            }
        }

        public XElement PhoneConfirmation(Client client)
        {
            XElement setting = Data.Element("phone-confirmation");
            return new XElement("phone-confirmation", setting.Attribute("required"), new XAttribute("is-confirmed", client.PhoneConfirmed),
                setting.Element("text-why-confirm"));
        }

        private static XElement ClientElement(Client client)
        {
            return new XElement("client", new XAttribute("id", client.Id), new XAttribute("public-id", client.PublicId));
        }

        private XElement Register(XElement request)
        {
            if ((int)request.Element("partner").Attribute("id") != Setting("id"))
            {
                return Response("register", Result(false), new XElement("rejected-reason", "Unknown partner"));
            }
            long now = Now;
            XElement ids = request.Element("hardware").Element("device-ids");
            string device = (string)ids.Attribute("device-id-udi") ?? "";
            bool firstInstall = !_devices.ContainsKey(device);
            if (firstInstall)
            {
                _devices[device] = now;
            }
            // An app that lost its model but kept its client id gets that client back; its menu is gone with the model.
            Client client;
            if (Clients.TryGetValue((string)ids.Attribute("last-client-id-ok-da") ?? "", out client))
            {
                client.MenuVersion = 0;
            }
            else
            {
                client = new Client
                {
                    Id = Guid.NewGuid().ToString("N"),
                    PublicId = _nextPublicId++,
                    LanguageId = Setting("default-language-id"),
                    CityId = Setting("default-city-id"),
                    Points = Setting("start-points")
                };
                Clients.Add(client.Id, client);
                AddMessage(client, "text-with-points", (string)Data.Element("welcome-message"), client.Points);
            }
            return Response("register", Result(true), ClientElement(client),
                new XElement("language", new XAttribute("multi", Data.Element("languages").Elements().Count() > 1),
                    new XAttribute("selected-id", client.LanguageId)),
                new XElement("city", new XAttribute("multi", Data.Element("cities").Elements().Count() > 1),
                    new XAttribute("selected-id", client.CityId)),
                new XElement("first-install", new XAttribute("value", firstInstall), new XAttribute("timestamp", _devices[device])));
        }

        /// <summary>
        /// The texts of the client's language over those of the default language.
        /// </summary>
        private XElement Texts(Client client)
        {
            var texts = new Dictionary<string, string>();
            foreach (int languageId in new[] { Setting("default-language-id"), client.LanguageId })
            {
                foreach (XElement text in Data.Elements("texts").Where(t => (int)t.Attribute("language-id") == languageId).Elements())
                {
                    texts[text.Attribute("id").Value] = text.Value;
                }
            }
            client.TextsLanguageId = client.LanguageId;
            return Response("get-i18n", new XElement("texts", texts.Select(text => new XElement("text", new XAttribute("id", text.Key), text.Value))));
        }

        private int Choose(XElement request, string attribute, string list)
        {
            int id = (int)request.Attribute(attribute);
            if (Data.Element(list).Elements().All(e => (int)e.Attribute("id") != id))
            {
                throw new ArgumentException("No such id: " + id);
            }
            return id;
        }

        /// <summary>
        /// A code is another client's invite code; both get points, once per client.
        /// </summary>
        private XElement CheckPromoCode(Client client, string code)
        {
            Client inviter = Clients.Values.FirstOrDefault(c => c != client && c.InviteCode != 0 && c.InviteCode.ToString() == code
                                                                && c.InviteExpiration > Now);
            int points = Setting("promo-code-points");
            string text = client.UsedPromoCode ? "You have already used a promo code." : "There is no such promo code.";
            bool accepted = !client.UsedPromoCode && inviter != null;
            if (accepted)
            {
                client.UsedPromoCode = true;
                client.Points += points;
                inviter.Points += points;
                AddMessage(inviter, "text-with-points", "Your friend has used your promo code.", points);
                text = "You got " + points + " points.";
            }
            return Response("check-promo-code", Result(accepted, text), PhoneConfirmation(client));
        }

        private XElement GeneratePromoCode(Client client)
        {
            if (client.InviteExpiration <= Now)
            {
                do
                {
                    client.InviteCode = Random.Next(100000, 1000000);
                }
                while (Clients.Values.Any(c => c != client && c.InviteCode == client.InviteCode));
                client.InviteExpiration = Now + 30L * 24 * 3600 * 1000;
            }
            return Response("generate-invite-friend-promo-code", new XElement("promo-code", new XAttribute("value", client.InviteCode),
                new XAttribute("expiration-timestamp", client.InviteExpiration)));
        }

        private XElement RequestSmsCode(Client client, string phone)
        {
            const string type = "request-phone-confirmation-sms-code";
            if (Clients.Values.Any(c => c != client && c.PhoneConfirmed && c.Phone == phone))
            {
                return Response(type, Result("phone-exists", "This phone is confirmed by another client."));
            }
            client.Phone = phone;
            client.SmsCode = Random.Next(1000, 10000).ToString();
            client.CodeTries = 0;
            Console.WriteLine("SMS to " + phone + ": your confirmation code is " + client.SmsCode);
            return Response(type, Result("accepted", "The code is sent to " + phone + "."));
        }

        private XElement ConfirmPhone(Client client, string code)
        {
            if (client.SmsCode != null && code == client.SmsCode)
            {
                client.PhoneConfirmed = true;
                client.SmsCode = null;
                return Response("confirm-phone", Result("accepted", "Your phone is confirmed."));
            }
            return Response("confirm-phone", Result(++client.CodeTries >= 3 ? "use-techsupport" : "rejected", "Wrong code."));
        }

        /// <summary>
        /// Moves the points of the client whose personal info has this e-mail or phone.
        /// </summary>
        private XElement RestoreAccount(Client client, string email, string phone)
        {
            Client old = Clients.Values.FirstOrDefault(c => c != client && c.Answers.Any(answer =>
                (QuestionType(answer.Key) == "edit-email" && email != null && string.Equals(answer.Value.Trim(), email.Trim(), StringComparison.OrdinalIgnoreCase))
                || (QuestionType(answer.Key) == "edit-phone" && phone != null && SamePhone(answer.Value, phone))));
            if (old == null)
            {
                return Response("restore-account", Result(false, "We could not find your account."));
            }
            int points = old.Points;
            client.Points += points;
            old.Points = 0;
            client.HiddenCards.UnionWith(old.HiddenCards);
            foreach (var answer in old.Answers.Where(answer => !client.Answers.ContainsKey(answer.Key)))
            {
                client.Answers.Add(answer.Key, answer.Value);
            }
            return Response("restore-account", Result(true, points + " points have been moved from your old phone."));
        }

        private static bool SamePhone(string first, string second)
        {
            string a = new string(first.Where(char.IsDigit).ToArray()), b = new string(second.Where(char.IsDigit).ToArray());
            return a.Length >= 7 && b.Length >= 7 && (a.EndsWith(b) || b.EndsWith(a));
        }

        private static Dictionary<int, string> Answers(XElement answers)
        {
            return answers.Elements("question").ToDictionary(answer => (int)answer.Attribute("id"), answer => answer.Value);
        }

        private static bool AllAnswered(IEnumerable<XElement> questions, Dictionary<int, string> answers)
        {
            return questions.All(q => q.Attribute("type").Value == "text-only"
                                      || (answers.ContainsKey((int)q.Attribute("id")) && !string.IsNullOrWhiteSpace(answers[(int)q.Attribute("id")])));
        }

        /// <summary>
        /// Checks the items against the menu, the sum against the minimal order and the form answers.
        /// </summary>
        private XElement AddDeliveryOrder(Client client, XElement request)
        {
            XElement menu = Data.Element("menu");
            string currency = (string)Data.Element("partner-info").Element("currency").Attribute("value");
            bool delivery = request.Element("delivery-option").Attribute("type").Value == "delivery";
            int sum = 0;
            string error = null;
            foreach (XElement item in request.Element("menu-items").Elements("menu-item"))
            {
                XElement entry = menu.Element("menu-items").Elements()
                    .FirstOrDefault(e => (int)(e.Attribute("id") ?? e.Attribute("card-id")) == (int)item.Attribute("id"));
                if (entry == null || (int)item.Attribute("count") <= 0)
                {
                    error = "There is no such item in the menu.";
                    break;
                }
                sum += ((int?)entry.Element("price")?.Attribute("value") ?? 0) * (int)item.Attribute("count");
            }
            int minimal = (int)menu.Element("minimal-delivery-order").Attribute("amount");
            if (error == null && !request.Element("menu-items").HasElements)
            {
                error = "The cart is empty.";
            }
            else if (error == null && delivery && sum < minimal)
            {
                error = "The minimal delivery order is " + minimal + " " + currency + ".";
            }
            else if (error == null && !AllAnswered(menu.Element(delivery ? "delivery-form-questions" : "pickup-form-questions").Elements(),
                         Answers(request.Element("delivery-form-answers"))))
            {
                error = "Please answer all the questions.";
            }
            if (error != null)
            {
                return Response("add-delivery-order", Result(false, error));
            }
            XElement price = menu.Element("delivery-price");
            if (delivery && sum < (int)price.Attribute("free-after-amount"))
            {
                sum += (int)price.Attribute("amount");
            }
            client.Orders.Add(request);
            return Response("add-delivery-order", Result(true, "Order " + _nextOrderNumber++ + " is accepted: " + sum + " " + currency + "."));
        }

        private XElement SubmitForm(Client client, XElement request)
        {
            XElement card = Card((int)request.Attribute("card-id"));
            if (card == null || card.Attribute("type").Value != "form")
            {
                return Response("submit-form", Result(false, "There is no such form."));
            }
            if (!AllAnswered(card.Element("form-questions").Elements(), Answers(request.Element("form-answers"))))
            {
                return Response("submit-form", Result(false, "Please answer all the questions."));
            }
            client.Forms.Add(request);
            return Response("submit-form", Result(true, "Thank you for your answers!"));
        }
    }
}
