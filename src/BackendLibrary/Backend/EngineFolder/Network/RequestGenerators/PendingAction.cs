using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder;

namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    /// <summary>
    /// A validation the user did, kept in the model until a sync reply answers it with the
    /// PendingResponse of the same ClientTimeStamp. Amount is the purchase sum of a bonus card
    /// validation or the points paid with the pay-with-points card.
    /// </summary>
    [DataContract]
    public class PendingAction
    {
        [DataMember] public PendingType Type { get; set; }
        [DataMember] public int CardId { get; set; }
        [DataMember] public long ClientTimeStamp { get; set; }
        [DataMember] public int Amount { get; set; }
    }
}
