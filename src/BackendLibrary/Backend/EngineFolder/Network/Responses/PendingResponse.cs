/*
 * Immutable result of one pending card action. Unlike the other replies it does not derive from
 * Response, and it can be built only through its constructor.
 */
using BackendLibrary.Backend.ModelFolder;

namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public class PendingResponse
    {
        public readonly PendingType PendginResponseType;

        public readonly int CardId;

        public readonly bool Accepted;

        public readonly long ClientTimeStamp;

        public readonly string ErrorCause;

        public PendingResponse(
            PendingType pendginResponseType, 
            int cardId, 
            bool accepted, 
            long clientTimeStamp,
            string errorCause)
        {
            // Each argument maps one-to-one onto a readonly field, so the values cannot change
            // after construction.
            PendginResponseType = pendginResponseType;
            CardId = cardId;
            Accepted = accepted;
            ClientTimeStamp = clientTimeStamp;
            ErrorCause = errorCause;
        }
    }
}
