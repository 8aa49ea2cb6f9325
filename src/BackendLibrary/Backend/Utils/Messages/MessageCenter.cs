/*
 * Keeps a queue of pending messages and shows at most one at a time. AddMessage drops duplicates
 * and once-only types, queues the message and tries to show it at once. CanShowMessage allows a
 * message only when no message or hint is up and the current frontend screen accepts its type.
 * OnMessageStartShowing and OnMessageEndShowing set the showing flags and remove finished
 * messages, and finished server messages are also removed from the saved model.
 * TryToShowNextMessage picks the next message, trying three priority types first.
 */
using System;
using System.Collections.Generic;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Utils.i18n;
using System.Linq;

namespace BackendLibrary.Backend.Utils.Messages
{
    public class MessageCenter
    {
        /// <summary>
        /// Pending messages in arrival order. An entry leaves the list in OnMessageEndShowing, or
        /// in TryToShowNextMessage once its WasShown is set.
        /// </summary>
        public List<Message> Messages;

        /// <summary>
        /// True from OnMessageStartShowing until OnMessageEndShowing. Both write it through
        /// Engine.MessageCenter rather than this, so it tracks this object only when this object is
        /// Engine.MessageCenter.
        /// </summary>
        public bool IsMessageShowing;
        /// <summary>
        /// Each _was…Shown flag is set in ShowMessage when a message of one LogicType is about to
        /// be shown, and nothing here clears it, so AddMessage refuses that type for the rest of
        /// this object's life.
        /// </summary>
        private bool _wasPoliteMessageShown;
        private bool _wasNoInternetMessageShown;
        private bool _wasBeelineNotFirstLaunchMessageShown;
        private bool _wasCheckConnectionSettingsMessageShown;
        private bool _wasServiceUnavaliableNotFirstLaunchMessageShown;
        /// <summary>
        /// A second gate checked by CanShowMessage. It is set only when OnMessageStartShowing finds
        /// the id and cleared only when OnMessageEndShowing finds it.
        /// </summary>
        public bool IsMessageShowingOrPreparingToShow = false;

        public MessageCenter()
        {
            Messages = new List<Message>();
            IsMessageShowing = false;
            _wasPoliteMessageShown = false;
            _wasNoInternetMessageShown = false;
            _wasBeelineNotFirstLaunchMessageShown = false;
            _wasCheckConnectionSettingsMessageShown = false;
        }

        /// <summary>
        /// Filters the message, appends it to the queue and tries to show it at once. A message
        /// that cannot be shown now stays queued for TryToShowNextMessage.
        /// </summary>
        public void AddMessage(Message message)
        {
            // Contains compares by Equals, so re-adding the same object is ignored. A different
            // object of the same type passes here and is caught only by the per-type checks below.
            if (message == null || Messages.Contains(message)) return;
            if (message.LogicType == MessageLogicType.PoliteUpdate)
            {
                if (_wasPoliteMessageShown
                    || Messages.FirstOrDefault(m => m.LogicType == MessageLogicType.PoliteUpdate) != null) return;
            }

            if (message.LogicType == MessageLogicType.ServiceUnavaliableCommonLaunch)
            {
                // While the "hide_points_everywhere" feature is active, this message type is never
                // queued.
                if (Engine.Model.IsFeatureActive("hide_points_everywhere")) return;
                if (_wasServiceUnavaliableNotFirstLaunchMessageShown
                    || Messages.FirstOrDefault(m => m.LogicType == MessageLogicType.ServiceUnavaliableCommonLaunch) != null)
                    return;
            }

            if (message.LogicType == MessageLogicType.NoInternetCommonLaunch)
            {
                // NoInternetCommonLaunch and CheckConnectionSettings block each other. Once either
                // has been shown, neither type is queued again.
                if (_wasNoInternetMessageShown || _wasCheckConnectionSettingsMessageShown || Messages.FirstOrDefault(
                    m => m.LogicType == MessageLogicType.NoInternetCommonLaunch) != null)
                    return;
            }

            if (message.LogicType == MessageLogicType.CafeInternetDetectCommonLaunch)
            {
                if (_wasBeelineNotFirstLaunchMessageShown || Messages.FirstOrDefault(m => m.LogicType == MessageLogicType.CafeInternetDetectCommonLaunch) != null) return;
            }

            if (message.LogicType == MessageLogicType.CheckConnectionSettings)
            {
                if (_wasNoInternetMessageShown || _wasCheckConnectionSettingsMessageShown ||
                    Messages.FirstOrDefault(m => m.LogicType == MessageLogicType.CheckConnectionSettings) != null)
                    return;
            }
            LpLogger.LOG_I("Added new Message: " + message.LogicType);
            Messages.Add(message);
            // The message is already in Messages before the show attempt, so a refusal here needs
            // no re-queueing.
            ShowMessageIfCan(message);
        }

        private void ShowMessageIfCan(Message message)
        {
            if (CanShowMessage(message))
            {
                LpLogger.LOG_I("Start showing message: " + message.LogicType);
                ShowMessage(message);
            }
            else
            {
                LpLogger.LOG_W("Cant show created message now: " + message.LogicType);
            }
        }

        /// <summary>
        /// Called after a hint finishes and after an expired message is dropped. Priority types are
        /// tried first, then the first queued message that is not showing and passes
        /// CanShowMessage.
        /// </summary>
        public void TryToShowNextMessage()
        {
            try
            {
                // Shown messages are purged first, so the priority lookups and the general search
                // below see only unshown entries.
                Messages.RemoveAll(mess => mess.WasShown);

                if (Messages == null || Messages.Count == 0)
                {
                    return;
                }
                // Order matters: ForceUpdate, then PleaseRestartApplication, then
                // ServerPointsOnly. A queued, not-showing message of one of these types ends the
                // call even when CanShowMessage refuses it, so lower types wait until the next
                // call.
                if (TryToShowHighPriorityMessage(MessageLogicType.ForceUpdate)) return;
                if (TryToShowHighPriorityMessage(MessageLogicType.PleaseRestartApplication)) return;
                if (TryToShowHighPriorityMessage(MessageLogicType.ServerPointsOnly)) return;

                // CanShowMessage runs here for each candidate and then again inside
                // ShowMessageIfCan. Each run asks the frontend for the current screen and writes
                // LpBackend.Instance.CurrentScreenType.
                var messageNotShown = this.Messages.FirstOrDefault((message) => !message.IsShowing && CanShowMessage(message));
                if (messageNotShown != null)
                {
                    ShowMessageIfCan(messageNotShown);
                }
            }
            catch (Exception ex)
            {
                // Only the first queued message's type is logged, whichever message actually
                // failed.
                if (Messages != null && Messages.Count != 0)
                {
                    LpLogger.LOG_W("Cant show next message: " + Messages[0].LogicType, ex);
                }
                else
                {
                    LpLogger.LOG_W("Cant show next message", ex);
                }
            }
        }

        /// <summary>
        /// Two checks in order. First, any showing message, showing hint or preparing message
        /// blocks everything. Then the current screen decides which message types are allowed. An
        /// unknown screen refuses all messages.
        /// </summary>
        private bool CanShowMessage(Message message)
        {
            if ((IsMessageShowing || HintsCenter.IsHintShowingNow) || IsMessageShowingOrPreparingToShow)
            {
                LpLogger.LOG_W("Cant show message: " + message.LogicType + " because other message or hint is showing");
                return false;
            }

            // Side effect: every check refreshes the backend's stored screen type from the
            // frontend.
            var applicationScreenType = LpBackend.Instance.Frontend.GetCurrentScreenType();
            LpBackend.Instance.CurrentScreenType = applicationScreenType;

            // This type is decided before the screen switch and is allowed only on MainScreen. For
            // example, on CardScreen the switch would allow it, but this returns false.
            if (message.LogicType == MessageLogicType.LeaveFeedbackAfterBonusCardValidation)
            {
                return applicationScreenType == ApplicationScreenType.MainScreen;
            }

            switch (applicationScreenType)
            {
                case ApplicationScreenType.CardScreen:
                case ApplicationScreenType.OutletScreen:
                case ApplicationScreenType.InviteFriendScreen:
                case ApplicationScreenType.MainScreen:
                case ApplicationScreenType.MultiItemScreen:
                case ApplicationScreenType.PosOnMapScreen:
                case ApplicationScreenType.SumInputScreen:
                case ApplicationScreenType.Default:
                    return true;
                case ApplicationScreenType.FormCardScreen:
                case ApplicationScreenType.PersonalInfoScreen:
                    // On these form screens, local messages are allowed and ServerMessage
                    // instances wait.
                    return !(message is ServerMessage);
                case ApplicationScreenType.InfoScreen:
                    return true;
                case ApplicationScreenType.DeliveryMainMenuScreen:
                case ApplicationScreenType.DeliveryCategoryScreen:
                case ApplicationScreenType.DeliveryMenuItemScreen:
                case ApplicationScreenType.DeliveryFormScreen:
                case ApplicationScreenType.DeliveryCartScreen:
                    return true;
                case ApplicationScreenType.DebugScreen:
                    // The debug screen lets through only the restart prompt.
                    return message.LogicType == MessageLogicType.PleaseRestartApplication;
                case ApplicationScreenType.LoyaltyCardValidationScreen:
                    return message.LogicType == MessageLogicType.LeavePresentValidationScreen;
                case ApplicationScreenType.CardValidationScreen:
                    // The validation screen allows only the listed present, donation and points
                    // types, so any other message stays queued until the user leaves it.
                    return message.LogicType == MessageLogicType.LeavePresentValidationScreen
                           || message.LogicType == MessageLogicType.RedeemPresent
                           || message.LogicType == MessageLogicType.TeaspoonRedeemPresent
                           || message.LogicType == MessageLogicType.TeaspoonRedeemPresentOneMore
                           || message.LogicType == MessageLogicType.RedeemRemotePresent
                           || message.LogicType == MessageLogicType.SmsDonation
                           || message.LogicType == MessageLogicType.NotEnoughPointsForPresent
                           || message.LogicType == MessageLogicType.CantUseStartPresentReason;
                case ApplicationScreenType.SplashScreen:
                    // The splash screen refuses server messages and PoliteUpdate. For example, a
                    // ServerTextOnly message queued during splash waits until a later
                    // TryToShowNextMessage on another screen.
                    return !(message is ServerMessage) && message.LogicType != MessageLogicType.PoliteUpdate;
                // New ApplicationScreenType values land here and block every message until a case
                // is added.
                default:
                    LpLogger.LOG_W("Cant detect screen for: " + message.LogicType);
                    return false;
            }
        }

        public Message GetMessageById(long id)
        {
            return Messages.FirstOrDefault(message => message.Id == id);
        }

        /// <summary>
        /// Returns true whenever a message of this type is queued and not already showing, even
        /// when ShowMessageIfCan then refuses it. The caller relies on this to stop at the first
        /// such type.
        /// </summary>
        private bool TryToShowHighPriorityMessage(MessageLogicType type)
        {
            var message = Messages.FirstOrDefault(mes => mes.LogicType == type);
            if (message == null) return false;
            if (message.IsShowing) return false;

            ShowMessageIfCan(message);
            return true;
        }

        /// <summary>
        /// Shows the message only if it has not expired. Exceptions from Show are logged and
        /// swallowed, so the message stays queued.
        /// </summary>
        private void ShowMessage(Message message)
        {
            try
            {
                if (!message.IsExpired())
                {
                    // The once-only flag is set before Show runs, so a Show that throws still
                    // blocks later messages of that type.
                    switch (message.LogicType)
                    {
                        case MessageLogicType.PoliteUpdate:
                            _wasPoliteMessageShown = true;
                            break;
                        case MessageLogicType.NoInternetCommonLaunch:
                            _wasNoInternetMessageShown = true;
                            break;
                        case MessageLogicType.CafeInternetDetectCommonLaunch:
                            _wasBeelineNotFirstLaunchMessageShown = true;
                            break;
                        case MessageLogicType.CheckConnectionSettings:
                            _wasCheckConnectionSettingsMessageShown = true;
                            break;
                        case MessageLogicType.ServiceUnavaliableCommonLaunch:
                            _wasServiceUnavaliableNotFirstLaunchMessageShown = true;
                            break;
                        case MessageLogicType.SmsDonation:
                            break;
                        case MessageLogicType.SmsDonationWrongPrice:
                            break;
                    }
                    message.Show();
                }
                else
                {
                    // An expired message is dropped as if shown, and the next one is tried.
                    OnMessageEndShowing(message.Id);
                    TryToShowNextMessage();
                }
            }
            catch (Exception ex)
            {
                LpLogger.LOG_E("Cant show message: " + message.LogicType, ex);
            }
        }

        public void OnFinishedShowingHint()
        {
            TryToShowNextMessage();
        }

        /// <summary>
        /// IsMessageShowing becomes true even for an unknown id, but the preparing flag and the
        /// message's IsShowing change only when the id is found.
        /// </summary>
        public void OnMessageStartShowing(long messageId)
        {
            var message = GetMessageById(messageId);
            if (message != null)
            {
                message.IsShowing = true;
                Engine.MessageCenter.IsMessageShowingOrPreparingToShow = true;
            }
            Engine.MessageCenter.IsMessageShowing = true;
        }

        /// <summary>
        /// Clears the showing state and removes the message. It does not start the next message;
        /// the caller or ShowMessage's expiry branch does that.
        /// </summary>
        public void OnMessageEndShowing(long messageId)
        {
            // Cleared before the lookup, so an unknown id still releases the global gate, but it
            // leaves IsMessageShowingOrPreparingToShow as it was.
            Engine.MessageCenter.IsMessageShowing = false;
            Message message = GetMessageById(messageId);
            if (message != null)
            {
                // The message is removed from the queue and also marked WasShown, so a copy held
                // elsewhere is still purged by TryToShowNextMessage's RemoveAll.
                Messages.Remove(message);
                message.WasShown = true;
                message.IsShowing = false;
                Engine.MessageCenter.IsMessageShowingOrPreparingToShow = false;
                // Server messages also live in Engine.Model.Messages. The entry with the same Id
                // is removed there and the model save is scheduled, so the next saved model no
                // longer holds it.
                if (message is ServerMessage)
                {
                    ServerMessage serverMessage = Engine.Model.Messages.FirstOrDefault(m => m.Id == messageId);
                    if (serverMessage == null) return;

                    Engine.Model.Messages.Remove(serverMessage);
                    Engine.ScheduleSaveModelImmediately();
                }
            }
        }
    }
}
