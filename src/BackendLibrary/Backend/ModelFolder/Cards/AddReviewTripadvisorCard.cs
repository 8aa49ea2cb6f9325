using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards
{
    /// <summary>
    /// Opens the TripAdvisor review page at Link.
    /// </summary>
    [DataContract]
    public class AddReviewTripadvisorCard : Card
    {
        [DataMember] public string Link { get; set; }
    }
}
