/*
 * A serialized point of sale: map coordinates, name and address, nearby metro station names,
 * phones in both display and dial forms, and opening hours as one string.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards
{
    /// <summary>
    /// A point of sale shown on the map.
    /// </summary>
    [DataContract]
    public class Outlet
    {
        [DataMember] public double Latitude { get; set; }
        [DataMember] public double Longitude { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string Address { get; set; }
        [DataMember] public List<string> MetroStations { get; set; }
        [DataMember] public List<Phone> Phones { get; set; }
        [DataMember] public string OpeningHours { get; set; }
    }
}
