using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// Delivery working hours of one day, kept as the raw strings the server sent.
    /// </summary>
    [DataContract]
    public class DeliveryDay
    {
        [DataMember] public string DayName { get; set; }
        [DataMember] public string From { get; set; }
        [DataMember] public string To { get; set; }

        public DeliveryDay(string dayName, string from, string to)
        {
            DayName = dayName;
            From = from;
            To = to;
        }
    }
}
