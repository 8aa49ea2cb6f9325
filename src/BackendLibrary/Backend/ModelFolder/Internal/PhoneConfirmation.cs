using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Internal
{
    /// <summary>
    /// Whether the server wants the user's phone confirmed, whether it is done, and why.
    /// </summary>
    [DataContract]
    public class PhoneConfirmation
    {
        [DataMember] public bool IsRequired { get; set; }
        [DataMember] public bool IsConfirmed { get; set; }
        [DataMember] public string TextWhyConfirm { get; set; }
    }
}
