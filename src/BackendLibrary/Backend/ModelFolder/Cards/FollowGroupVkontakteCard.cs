using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards
{
    /// <summary>
    /// Asks the user to join the VK group with id Link, whose page is FullLink.
    /// </summary>
    [DataContract]
    public class FollowGroupVkontakteCard : Card
    {
        [DataMember] public string Link { get; set; }
        [DataMember] public string FullLink { get; set; }
        [DataMember] public string SuccessMessage { get; set; }
    }
}
