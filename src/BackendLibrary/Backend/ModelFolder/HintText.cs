using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// One line of a hint, with the name of the picture beside it ("none.png" for none).
    /// </summary>
    [DataContract]
    public class HintText
    {
        [DataMember] public string Value { get; set; }
        [DataMember] public string ImageName { get; set; }
    }
}
