using System.Runtime.Serialization;

namespace BackendLibrary.Backend.EngineFolder
{
    /// <summary>
    /// Settings that outlive model wipes: the server and the partner. Saved by
    /// Cache.SavePersistenceFields.
    /// </summary>
    [DataContract]
    public class PersistenceFields
    {
        [DataMember]
        public string ServerUrl { get; set; }

        [DataMember]
        public int PartnerId { get; set; }
    }
}
