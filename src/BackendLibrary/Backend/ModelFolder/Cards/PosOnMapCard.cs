/*
 * A card whose only own serialized data is its list of outlets.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards
{
    [DataContract]
    public class PosOnMapCard : Card
    {
        [DataMember] public List<Outlet> Outlets { get; set; }
    }
}
