using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
    /// <summary>
    /// A button that calls ActionText, a phone number.
    /// </summary>
    [DataContract]
    public class OfferButtonCall
    {
        [DataMember] public string Text { get; set; }
        [DataMember] public string ActionText { get; set; }

        public OfferButtonCall(string text, string phone)
        {
            Text = text;
            ActionText = phone;
        }
    }
}
