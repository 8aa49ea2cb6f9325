namespace BackendLibrary.SocialNetworks
{
    /// <summary>
    /// A text and a link to post to a social network.
    /// </summary>
    public class SocialMessage
    {
        public string Message { get; set; }
        public string Link { get; set; }

        public SocialMessage(string message, string link)
        {
            Message = message;
            Link = link;
        }
    }
}
