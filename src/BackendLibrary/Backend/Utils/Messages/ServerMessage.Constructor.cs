/*
 * Builds a server message: the base constructor receives the shared message fields (logic type,
 * text, expiry, button texts, click handlers and id), and this part stores the points, card,
 * phone, URL and feedback-type values that this class keeps for itself.
 */
using BackendLibrary.Backend.ModelFolder;

namespace BackendLibrary.Backend.Utils.Messages
{
    public partial class ServerMessage
    {
        /// <summary>
        /// The text field hint is left to the frontend's view.
        /// </summary>
        public ServerMessage(MessageLogicType logicType, string text, long expirationTimestamp, string positiveButtonText,
            PositiveButtonClick positiveButtonClick, NegativeButtonClick negativeButtonClick, string pointsString,
            int points, int cardId, string phone, string url, string negativeButtonText,
            FeedbackType feedbackType = FeedbackType.Default, string textFieldHint = null, long id = -1)
            : base(logicType, text, expirationTimestamp, positiveButtonText, positiveButtonClick, negativeButtonClick,
                negativeButtonText, id)
        {
            PointsString = pointsString;
            Points = points;
            CardId = cardId;
            Phone = phone;
            Url = url;
            // When the caller passes no feedbackType, this stores FeedbackType.Default.
            FeedbackType = feedbackType;
        }
    }
}
