using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// A guided hint from the partner info: a header and up to three lines.
    /// </summary>
    [DataContract]
    public class Hint
    {
        [DataMember] public HintType Type { get; set; }
        [DataMember] public string Header { get; set; }
        [DataMember] public HintText Text1 { get; set; }
        [DataMember] public HintText Text2 { get; set; }
        [DataMember] public HintText Text3 { get; set; }

        /// <summary>
        /// Null when the partner has no hint of this type.
        /// </summary>
        public static Hint GetHintByType(HintType type)
        {
            var partnerInfo = Engine.Model.PartnerInfo;
            if (partnerInfo == null || partnerInfo.Hints == null)
            {
                return null;
            }
            return partnerInfo.Hints.FirstOrDefault(hint => hint.Type == type);
        }
    }
}
