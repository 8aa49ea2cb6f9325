/*
 * Pairs one formatted black-box text with the millisecond time it was created; both properties are
 * data members, so the record can be serialized.
 */
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.Blackbox
{
  [DataContract] 
  public class BlackBoxRecord 
  {
    [DataMember] 
    public long RecordTimestamp { get; set; }
    [DataMember] 
    public string RecordContent { get; set; }
    
    public BlackBoxRecord(string recordContent)
    {
      RecordTimestamp = EngineUtils.CurrentTimestampMilis;
      RecordContent = recordContent;
    }
  }
}
