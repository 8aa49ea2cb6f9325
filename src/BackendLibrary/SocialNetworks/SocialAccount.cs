using System.Runtime.Serialization;

namespace BackendLibrary.SocialNetworks
{
    /// <summary>
    /// The user's account in one social network. It is signed in once it holds an access token.
    /// </summary>
    [DataContract]
    public class SocialAccount
    {
        public enum SocialNetworkType
        {
            Facebook,
            Vkontakte,
            Twitter,
            Odnoklassniki
        }

        [DataMember] public SocialNetworkType Type { get; private set; }
        [DataMember] public string Id { get; set; }
        [DataMember] public string FirstName { get; set; }
        [DataMember] public string LastName { get; set; }
        [DataMember] public string AccessToken { get; set; }
        [DataMember] public string AccessTokenSecret { get; set; }

        public SocialAccount(SocialNetworkType type)
        {
            Type = type;
        }
    }
}
