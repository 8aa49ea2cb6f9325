using System.Runtime.Serialization;

namespace BackendLibrary.SocialNetworks
{
    /// <summary>
    /// A post the user made, kept until a sync reports it: the network code ("vk", "fb", "tw",
    /// "odk") and the text.
    /// </summary>
    [DataContract]
    public class SocialPost
    {
        [DataMember] public string NetworkCode { get; set; }
        [DataMember] public string Message { get; set; }

        public SocialPost(string networkCode, string message)
        {
            NetworkCode = networkCode;
            Message = message;
        }
    }
}
