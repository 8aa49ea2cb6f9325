/*
 * Asks the server to move a user's points back to this client using an email or phone the user
 * entered, and shows the outcome. Execute first checks that there is something to identify the
 * account by: either argument, or a stored Vkontakte, Facebook or Twitter account id. A successful
 * reply shows a message and schedules a sync. A rejected one sends the user to the email form when
 * only a phone was tried and an email question exists, and to tech support otherwise. Any failure
 * hides the indicator and shows the tech-support screen before rethrowing.
 */
using System;
using System.Linq;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary.Utils.i18n;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    public class RestorePointsTask : Task
    {
        private string _email;
        private string _phone;

        public RestorePointsTask(string email = null, string phone = null)
        {
            _email = email;
            _phone = phone;
        }

        public override void Execute()
        {
            try
            {
                long takStartTime = EngineUtils.CurrentTimestampMilis;
                LpLogger.TaskWasStarted(ToString(), takStartTime);

                bool isFieldExsists = !string.IsNullOrEmpty(_email) || !string.IsNullOrEmpty(_phone) ||
                    !string.IsNullOrEmpty(Engine.Model.VkontakteAccount.Id) || !string.IsNullOrEmpty(Engine.Model.FacebookAccount.Id) ||
                    !string.IsNullOrEmpty(Engine.Model.TwitterAccount.Id);

                // With nothing to go on, no request is sent; the user goes straight to the main
                // screen and the completion log is not written.
                if (!isFieldExsists)
                {
                    LpLogger.LOG_W("No fields for restoring account");
                    LpBackend.Instance.Frontend.ShowMainScreen();
                    return;
                }

                Response response = ServerRequester.SendPostRequest(RestorePointsRequest.Generate(_email, _phone)).Result;
                if (response == null)
                    throw new LpNoResponseException("No response for register");

                if (!(response is RestorePointsResponse))
                    throw new LpUnexpectedResponseException(response.ToString());

                lock (Model.Lock)
                {
                    LpBackend.Instance.Frontend.HideLoadingIndicator();
                    if ((response as RestorePointsResponse).Success)
                    {
                        ApplicationMessage.CreateOkMessage(MessageLogicType.RestoreAccountAccepted, (response as RestorePointsResponse).Text, new Message.PositiveButtonClick(() =>
                        {
                            LpBackend.Instance.Frontend.ShowMainScreen();
                        }));
                        // The sync is scheduled right away, not when the message button is
                        // pressed.
                        Engine.ScheduleUberSync();
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(_phone) && string.IsNullOrEmpty(_email))
                        {
                            // Only the first EditEmail question is used, since the loop returns on
                            // its first pass; returning here also skips the completion log.
                            foreach (var question in Engine.Model.PartnerInfo.Questions.Where(q => q.Type == QuestionType.EditEmail))
                            {
                                LpBackend.Instance.Frontend.ShowRestoreAccountScreen(question, I18N.CANT_FIND_PHONE_IN_DATABASE + "\n\n" + I18N.MOVE_POINTS_BY_EMAIL, true);
                                return;
                            }
                            LpBackend.Instance.Frontend.ShowRestoreAccountTechsupportScreen(I18N.MOVE_POINTS_BY_TECHSUPPORT);
                        }
                        else
                        {
                            // Reached when an email was passed, and also when neither argument was
                            // given and the request went ahead on a social account id alone.
                            LpBackend.Instance.Frontend.ShowRestoreAccountTechsupportScreen(I18N.CANT_FIND_EMAIL_IN_DATABASE + "\n\n" + I18N.MOVE_POINTS_BY_TECHSUPPORT);
                        }
                    }
                }

                long taskEndTime = EngineUtils.CurrentTimestampMilis;
                LpLogger.TaskWasCompleted(ToString(), taskEndTime,
                    taskEndTime - takStartTime);
            }
            catch (Exception exception)
            {
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                LpBackend.Instance.Frontend.ShowRestoreAccountTechsupportScreen(I18N.MOVE_POINTS_BY_TECHSUPPORT);
                throw new LpOptionalTaskFailedException(ToString() + " failed", exception);
            }
        }

        public override string ToString() { return "RestorePointsTask"; }
    }
}
