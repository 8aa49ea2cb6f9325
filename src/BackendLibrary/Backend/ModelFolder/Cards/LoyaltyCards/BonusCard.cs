using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards
{
    /// <summary>
    /// The card that collects points on each validated purchase sum.
    /// </summary>
    [DataContract]
    public class BonusCard : LoyaltyCard
    {
        /// <summary>
        /// Starts validating this card, as a tap on it on the main screen does.
        /// </summary>
        public void TeaspoonValidate()
        {
            LpBackend.Instance.OnClickedCardOnMainScreen(Id);
        }
    }
}
