/*
 * Sends the SMS code the user entered for phone confirmation and acts on the server's verdict.
 * Execute requires a client id, waits for the post request and checks the response type. Then,
 * under Model.Lock, ApplyResponseToModel hides the loading indicator and branches on
 * ConfirmationStatus. Any failure other than a missing client id also hides the indicator and
 * shows the tech-support message before it is rethrown as an optional task failure.
 */
using System;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary.Utils.i18n;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    public class PhoneConfirmationFinalTask : Task
    {
        private string _code = string.Empty;

        public PhoneConfirmationFinalTask(string code)
        {
            IsNecessaryTask = false;
            _code = code;
        }

        public override void Execute()
        {
            try
            {
                // Checked before the start log, so a missing client id throws without a start
                // entry, and its catch below shows the user no tech-support message.
                if (string.IsNullOrEmpty(Engine.Model.ClientId))
                    throw new LpEmptyClientIdException();

                long takStartTime = EngineUtils.CurrentTimestampMilis;
                LpLogger.TaskWasStarted(ToString(), takStartTime);

                //send request and get response
                // Blocks this worker thread until the request finishes.
                Response response = ServerRequester.SendPostRequest(Network.RequestGenerators.PhoneConfirmationFinalRequest.Generate(_code)).Result;

                if (response == null)
                    throw new LpNoResponseException("No response for PhoneConfirmationFinalTask");

                // A reply of any other type counts as a failure and ends in the general catch,
                // just like a null reply.
                if (!(response is PhoneConfirmationFinalResponse))
                    throw new LpUnexpectedResponseException(response);

                lock (Model.Lock)
                {
                    ApplyResponseToModel(response as PhoneConfirmationFinalResponse);
                }
                long taskEndTime = EngineUtils.CurrentTimestampMilis;
                LpLogger.TaskWasCompleted(ToString(), taskEndTime,
                    taskEndTime - takStartTime);
            }
            catch (LpEmptyClientIdException exception)
            {
                throw new LpEmptyClientIdException("No clientId", exception);
            }
            catch (Exception exception)
            {
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                ApplicationMessage.CreatePhoneConfirmationTechsupportMessage();
                throw new LpOptionalTaskFailedException(ToString() + " failed", exception);
            }
        }

        private void ApplyResponseToModel(PhoneConfirmationFinalResponse response)
        {
            LpBackend.Instance.Frontend.HideLoadingIndicator();

            // Status strings other than these three do nothing beyond hiding the indicator.
            switch (response.ConfirmationStatus)
            {
                case "accepted":
                    {
                        // The confirmed flag is set before the save is scheduled; the user then
                        // leaves the loading screen and sees the thanks popup.
                        Engine.Model.PhoneConfirmation.IsConfirmed = true;
                        Engine.ScheduleSaveModelImmediately(false);
                        EngineUtils.NavigateFromLoadingScreen();
                        LpBackend.Instance.Frontend.ShowPopup(I18N.THANKS_PHONE_CONFIRMED);
                        break;
                    }
                case "use-techsupport":
                    {
                        ApplicationMessage.CreatePhoneConfirmationTechsupportMessage();
                        break;
                    }
                case "rejected":
                    {
                        ApplicationMessage.WrongPhoneConfirmationSmsCode();
                        break;
                    }
            }

        }

        public override string ToString() { return "PhoneConfirmationFinalTask"; }
    }
}
