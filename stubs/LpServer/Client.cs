// Stands in for the loyalty platform server: what it keeps about one registered app.
using System.Collections.Generic;
using System.Xml.Linq;

namespace LpServer
{
    public class Client
    {
        public string Id;
        public int PublicId;
        public int LanguageId;
        public int CityId;
        public int Points;
        public bool SubscribedToPush;
        public string PushToken;
        public int TextsLanguageId;
        public bool HasPartnerInfo;
        public long MenuVersion;
        public bool ValidatedPresent;
        public bool ValidatedBonusCard;
        public bool AskToRate;
        public bool UsedPromoCode;
        public int InviteCode;
        public long InviteExpiration;
        public string Phone;
        public string SmsCode;
        public int CodeTries;
        public bool PhoneConfirmed;
        public string PaymentToken;
        public readonly Dictionary<int, string> Answers = new Dictionary<int, string>();
        public readonly HashSet<int> HiddenCards = new HashSet<int>();
        public readonly Dictionary<string, string> DoneActions = new Dictionary<string, string>();
        public readonly List<XElement> Messages = new List<XElement>();
        public readonly List<XElement> SocialPosts = new List<XElement>();
        public readonly List<XElement> Orders = new List<XElement>();
        public readonly List<XElement> Forms = new List<XElement>();
    }
}
