using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards
{
    /// <summary>
    /// Asks the user to like the Facebook page GroupId, whose page is FullLink.
    /// </summary>
    [DataContract]
    public class FollowGroupFacebookCard : Card
    {
        [DataMember] public string GroupId { get; set; }
        [DataMember] public string FullLink { get; set; }
        [DataMember] public string SuccessMessage { get; set; }
    }
}
