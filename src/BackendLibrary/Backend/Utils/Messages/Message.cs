/*
 * Holds one dialog message and hands it to the frontend. The constructor picks the id, VisualType
 * turns LogicType into a dialog kind, and Show() marks the message center busy, asks the frontend
 * for the matching view and displays it. OkButtonClicked and CancelButtonClicked run whichever
 * callbacks are set. Only the [DataMember] properties are kept when the message is serialized. The
 * callbacks, FrontendMessage, WasShown and IsShowing are not saved, so a restored message starts
 * with none of them.
 */
using System.Runtime.Serialization;
using System.Threading;
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.Utils.Messages
{
    /// <summary>
    /// A message waiting in MessageCenter to be shown as a dialog. Show() asks the frontend for a
    /// view that fits VisualType and keeps it in FrontendMessage, where the button callbacks read
    /// what the user entered. A message made without an id gets a new negative one, so it never
    /// takes the id of a server message.
    /// </summary>
    [DataContract]
    public abstract class Message
    {
        public delegate void PositiveButtonClick();

        public delegate void NegativeButtonClick();

        /// <summary>
        /// Shared by every message. The first generated id is -2, the next -3, and so on.
        /// </summary>
        private static long _lastGeneratedId = -1;

        [DataMember] public long Id { get; private set; }
        [DataMember] public MessageLogicType LogicType { get; private set; }
        [DataMember] public string Text { get; private set; }
        [DataMember] public long ExpirationTimestamp { get; private set; }
        [DataMember] public string PositiveButtonText { get; private set; }
        [DataMember] public string NegativeButtonText { get; private set; }

        public PositiveButtonClick PositiveButtonCallback { get; set; }
        public NegativeButtonClick NegativeButtonCallback { get; set; }
        public IFrontendMessage FrontendMessage { get; private set; }
        public bool WasShown { get; set; }
        public bool IsShowing { get; set; }

        protected Message(MessageLogicType logicType, string text, long expirationTimestamp, string positiveButtonText,
            PositiveButtonClick positiveButtonClick, NegativeButtonClick negativeButtonClick, string negativeButtonText,
            long id)
        {
            // An id of -1 means "generate one". Interlocked.Decrement gives each concurrent
            // constructor its own value, so two messages never get the same generated id.
            Id = id == -1 ? Interlocked.Decrement(ref _lastGeneratedId) : id;
            LogicType = logicType;
            Text = text;
            ExpirationTimestamp = expirationTimestamp;
            PositiveButtonText = positiveButtonText;
            PositiveButtonCallback = positiveButtonClick;
            NegativeButtonCallback = negativeButtonClick;
            NegativeButtonText = negativeButtonText;
        }

        /// <summary>
        /// Any LogicType not listed here shows as plain text. This base getter never returns
        /// MessageWithSelection or MessageWithCheckBox, so only an override can reach those cases
        /// in Show().
        /// </summary>
        public virtual MessageVisualType VisualType
        {
            get
            {
                switch (LogicType)
                {
                    case MessageLogicType.ServerPointsOnly:
                        return MessageVisualType.MessageWithPoints;
                    case MessageLogicType.LeaveFeedbackAfterBonusCardValidation:
                        return MessageVisualType.MessageWithStarsAndTextField;
                    case MessageLogicType.EnterPromoCode:
                    case MessageLogicType.SmsDonation:
                        return MessageVisualType.MessageWithTextField;
                    default:
                        return MessageVisualType.PlainTextMessage;
                }
            }
        }

        /// <summary>
        /// An expiration timestamp of 0 means the message never expires.
        /// </summary>
        public bool IsExpired()
        {
            // The comparison is strict. With ExpirationTimestamp 500 and a corrected time of 500
            // the message is still live; at 501 it has expired.
            return ExpirationTimestamp != 0 && ExpirationTimestamp < EngineUtils.CorrectedCurrentTimestamp;
        }

        /// <summary>
        /// The dialog comes up later on the main thread; until it ends no other message is shown.
        /// </summary>
        public void Show()
        {
            // The flag is raised before the view exists. From here on,
            // HintsCenter.ShowHintIfNeeded declines to show a hint.
            Engine.MessageCenter.IsMessageShowingOrPreparingToShow = true;
            var frontend = LpBackend.Instance.Frontend;
            switch (VisualType)
            {
                case MessageVisualType.MessageWithPoints:
                    FrontendMessage = frontend.CreatePointsOnlyMessage(this);
                    break;
                case MessageVisualType.MessageWithSelection:
                    FrontendMessage = frontend.CreateMessageWithSelection(this);
                    break;
                case MessageVisualType.MessageWithCheckBox:
                    FrontendMessage = frontend.CreateMessageWithCheckBox(this);
                    break;
                case MessageVisualType.MessageWithTextField:
                    FrontendMessage = frontend.CreateMessageWithTextField(this);
                    break;
                case MessageVisualType.MessageWithStarsAndTextField:
                    FrontendMessage = frontend.CreateMessageWithStarsAndTextField(this);
                    break;
                default:
                    FrontendMessage = frontend.CreatePlainTextMessage(this);
                    break;
            }
            // Each call to Show() replaces the view kept from any earlier call.
            FrontendMessage.ShowMessage();
        }

        public void OkButtonClicked()
        {
            // The callback is null when none was passed in, and after deserialization because it
            // is not a data member. In that case the click does nothing.
            if (PositiveButtonCallback != null)
            {
                PositiveButtonCallback();
            }
        }

        public void CancelButtonClicked()
        {
            if (NegativeButtonCallback != null)
            {
                NegativeButtonCallback();
            }
        }
    }
}
