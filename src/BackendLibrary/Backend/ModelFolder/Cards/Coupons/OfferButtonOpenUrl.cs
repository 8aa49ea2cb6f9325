using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
    /// <summary>
    /// A button that opens ActionText, a URL, in the app or in the full browser.
    /// </summary>
    [DataContract]
    public class OfferButtonOpenUrl
    {
        [DataMember] public string Text { get; set; }
        [DataMember] public string ActionText { get; set; }
        [DataMember] public bool OpenInFullBrower { get; set; }

        public OfferButtonOpenUrl(string text, string url, bool openInFullBrowser)
        {
            Text = text;
            ActionText = url;
            OpenInFullBrower = openInFullBrowser;
        }
    }
}
