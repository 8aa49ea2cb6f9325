/*
 * Asks the server to send a confirmation SMS to the given phone number and shows the screen that
 * fits the reply. Execute requires a client id, waits for the post request, checks that the reply
 * is a PhoneConfirmationGetSmsCodeResponse and applies it under Model.Lock. Failures other than a
 * missing client id hide the loading indicator and show the tech-support message before being
 * rethrown as an optional task failure.
 */
using System;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Utils.Messages;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    public class PhoneConfirmationGetSmsCodeTask : Task
    {
        private string _phone = string.Empty;

        public PhoneConfirmationGetSmsCodeTask(string phone)
        {
            IsNecessaryTask = false;
            _phone = phone;
        }

        public override void Execute()
        {
            try
            {
                // A missing client id throws before the start log and, through the catch below, is
                // rethrown with no message to the user.
                if (string.IsNullOrEmpty(Engine.Model.ClientId))
                    throw new LpEmptyClientIdException();

                long takStartTime = EngineUtils.CurrentTimestampMilis;
                LpLogger.TaskWasStarted(ToString(), takStartTime);

                //send request and get response
                // Waits on the send synchronously; this task runs off the UI thread.
                Response response = ServerRequester.SendPostRequest(Network.RequestGenerators.PhoneConfirmationGetSmsCodeRequest.Generate(_phone)).Result;

                if (response == null)
                    throw new LpNoResponseException("No response for PhoneConfirmationGetSmsCodeTask");

                // Null and wrong-type replies both end in the general catch, so the user gets the
                // tech-support message in either case.
                if (!(response is PhoneConfirmationGetSmsCodeResponse))
                    throw new LpUnexpectedResponseException(response);

                lock (Model.Lock)
                {
                    ApplyResponseToModel(response as PhoneConfirmationGetSmsCodeResponse);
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

        private void ApplyResponseToModel(PhoneConfirmationGetSmsCodeResponse response)
        {
            LpBackend.Instance.Frontend.HideLoadingIndicator();

            // Only these three statuses change the screen; any other leaves the user with the
            // indicator hidden and nothing else shown.
            switch (response.ConfirmationStatus)
            {
                case "accepted":
                    {
                        // An accepted request leads to the code entry screen, while a phone the
                        // server already knows gets its own message rather than the tech-support
                        // one.
                        LpBackend.Instance.Frontend.ShowPhoneConfirmationEnterCodeScreen();
                        break;
                    }
                case "use-techsupport":
                    {
                        ApplicationMessage.CreatePhoneConfirmationTechsupportMessage();
                        break;
                    }
                case "phone-exists":
                    {
                        ApplicationMessage.CreatePhoneConfirmationPhoneExistsMessage();
                        break;
                    }
            }
        }

        public override string ToString() { return "PhoneConfirmationGetSmsCodeTask"; }
    }
}
