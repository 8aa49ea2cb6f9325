/*
 * Builds the server-driven message variants, each through a factory that fills the serialized
 * fields and attaches button callbacks. The callbacks are closures, for example opening a URL,
 * making a call, opening a card or submitting feedback. CreateMessageFromCached turns a
 * deserialized instance back into a working message by passing its stored fields through the
 * matching factory. ShowCardFromMessage is the action behind the card variant.
 */
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Utils.i18n;

namespace BackendLibrary.Backend.Utils.Messages
{
    [DataContract]
    public partial class ServerMessage:Message
    {
        /// <summary>
        /// These DataMember fields are what CreateMessageFromCached reads back. Each factory fills
        /// only the fields its LogicType uses and passes 0 or null for the rest.
        /// </summary>
        [DataMember] public readonly int Points;
        [DataMember]public readonly int CardId;
        [DataMember]public readonly string Phone;
        [DataMember]public readonly string Url;
        [DataMember]public readonly string PointsString;
		[DataMember]public readonly FeedbackType FeedbackType;

		public static ServerMessage CreateTextOnly(string text, long expirationTimestamp, long id = -1)
        {
            return new ServerMessage(MessageLogicType.ServerTextOnly, text, expirationTimestamp, I18N.OK, ()=>{}, null, null, 0, 0, null, null, null,
                id: id);
        }

        public static ServerMessage CreatePointsOnly(int points,string pointsString, long expirationTimestamp, long id = -1)
        {
            return new ServerMessage(MessageLogicType.ServerPointsOnly, null, expirationTimestamp, I18N.OK, () => { }, null, pointsString, points, 0, null, null, null,
                id: id);
        }

        public static ServerMessage CreateTextWithPoints(string text, int points,string pointsString, long expirationTimestamp, long id = -1)
        {
            return new ServerMessage(MessageLogicType.ServerTextWithPoints, text, expirationTimestamp, I18N.OK, () => { }, null, pointsString, points, 0, null, null, null,
                id: id);
        }

        public static ServerMessage CreateOpenUrl(string text, string url, long expirationTimestamp, long id = -1)
        {
            if (!url.StartsWith("http://") && !url.StartsWith("https://")) url = url.Insert(0, "http://");
            return new ServerMessage(MessageLogicType.ServerOpenUrl, text, expirationTimestamp, I18N.GO,
                () => { LpBackend.Instance.Frontend.OpenUrl(url); }, () => { }, null, 0, 0, null, url, I18N.CANCEL,
                id: id);
        }

        public static ServerMessage CreateMakeCall(string text, string phone, long expirationTimestamp, long id = -1)
        {
            return new ServerMessage(MessageLogicType.ServerMakeCall, text, expirationTimestamp, I18N.CALL, () => { LpBackend.Instance.Frontend.MakeCall(phone); }, () => { },
                null, 0, 0, phone, null, I18N.CANCEL, id: id);
        }

        public static ServerMessage CreateTextWithCard(string text, int cardId, long expirationTimestamp, long id = -1)
        {
            return new ServerMessage(MessageLogicType.ServerTextWithCard, text, expirationTimestamp, I18N.MORE_INFO,
                () => { ShowCardFromMessage(cardId); }, () => { }, null, 0, cardId, null,
                null, I18N.CLOSE, id: id);
        }

		public static ServerMessage CreateFeedbackForm(FeedbackType type, string text, long expirationTimestamp , long id = -1)
	    {
		    // The first callback passed here is an empty placeholder; the real positive callback
		    // is assigned below. The "not now" action clears the ask-feedback flag, schedules a
		    // save and returns to the main screen.
		    ServerMessage message = new ServerMessage(MessageLogicType.LeaveFeedbackAfterBonusCardValidation, text,
			    expirationTimestamp, I18N.RATE, () =>
			    {

			    }, () =>
			    {
				    Engine.Model.NeedToAskFeedbackAfterBonuscardValidation = false;
				    Engine.ScheduleSaveModelImmediately();
				    LpBackend.Instance.Frontend.ShowMainScreen();
			    }, null, 0, 0, null, null,
				I18N.NOT_NOW, type, I18N.YOU_CAN_LEAVE_COMMENT_HERE,id:id); 

			// This is assigned after construction because the closure needs the message variable
			// itself to reach FrontendMessage, and that variable exists only once the constructor
			// has returned.
			message.PositiveButtonCallback = () =>
			{
				Engine.Model.NeedToAskFeedbackAfterBonuscardValidation = false;

				// If FrontendMessage does not implement IMessageWithStarsAndTextField, the as cast
				// yields null and this call throws NullReferenceException.
				string answer = (message.FrontendMessage as IMessageWithStarsAndTextField).GetTextFieldAnswer();
			    int ratingNumber = (message.FrontendMessage as IMessageWithStarsAndTextField).GetRatingNumber();

                LpBackend.Instance.OnClickedSubmitButtonOnFeedbackMessagebox(answer, ratingNumber, message.FeedbackType);

				LpBackend.Instance.Frontend.ShowMainScreen();
				Engine.ScheduleSaveModelImmediately();
			};

			return message;
		}

	    /// <summary>
	    /// Rebuilds a cached message by passing its fields, including Id and ExpirationTimestamp,
	    /// through the factory for its LogicType, so it gets fresh callback closures.
	    /// </summary>
	    public static ServerMessage CreateMessageFromCached(ServerMessage message)
	    {
		    switch (message.LogicType)
		    {
			    case MessageLogicType.ServerPointsOnly:
				    return CreatePointsOnly(message.Points, message.PointsString, message.ExpirationTimestamp, message.Id);
			    case MessageLogicType.ServerTextOnly:
				    return CreateTextOnly(message.Text, message.ExpirationTimestamp, message.Id);
			    case MessageLogicType.ServerTextWithPoints:
				    return CreateTextWithPoints(message.Text, message.Points, message.PointsString, message.ExpirationTimestamp, message.Id);
			    case MessageLogicType.ServerTextWithCard:
				    return CreateTextWithCard(message.Text, message.CardId, message.ExpirationTimestamp, message.Id);
			    case MessageLogicType.ServerMakeCall:
				    return CreateMakeCall(message.Text, message.Phone, message.ExpirationTimestamp, message.Id);
			    case MessageLogicType.ServerOpenUrl:
				    return CreateOpenUrl(message.Text, message.Url, message.ExpirationTimestamp, message.Id);
			    case MessageLogicType.LeaveFeedbackAfterBonusCardValidation:
				    return CreateFeedbackForm(message.FeedbackType, message.Text, message.ExpirationTimestamp,message.Id);
		    }
		    // A LogicType without a factory case returns the same instance, with whatever
		    // callbacks it already has.
		    return message;
	    }

	    /// <summary>
	    /// Opens a card only when it resolves through GetCard and is either among the shown cards
	    /// or a Menu entry whose MenuCardType is not MenuItem. A card missing from GetCard is
	    /// logged, and one that fails the second test is silently ignored.
	    /// </summary>
	    public static void ShowCardFromMessage(int cardId)
        {
            Card card = LpBackend.Instance.GetCard(cardId);
            if (card == null)
            {
                Logger.LpLogger.LOG_E("Can't open card from message. CardId="+ cardId);
                return;
            }

            // The Menu null check comes before FindMenuItemById, and the lookup runs a second time
            // to read MenuCardType.
            bool existsCard =
                Engine.Model.GetCardFromShown(cardId) != null
                || (Engine.Model.Menu != null && Engine.Model.Menu.FindMenuItemById(cardId) != null && Engine.Model.Menu.FindMenuItemById(cardId).MenuCardType != MenuCardType.MenuItem);

            if (existsCard)
                LpBackend.Instance.OnClickedCardOnMainScreen(cardId);
        }
    }
}
