/*
 * Submits the answers of one FormCard to the server and shows the server's result text to the
 * user. A successful submit shows the text with a callback that opens the main screen and
 * schedules a full sync, while a refused one shows the text alone. An empty client id is rethrown
 * wrapped. Every other failure is swallowed after a sorry message and a jump to the main screen,
 * so callers see no exception for it.
 */
using System;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary.Utils.i18n;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    public class SendFormCardAnswersTask : Task
    {
        /// <summary>
        /// Set once by the constructor and read only when the request is generated.
        /// </summary>
        private FormCard _formCard;

        public SendFormCardAnswersTask(FormCard formCard)
        {
            _formCard = formCard;
        }

        public override void Execute()
        {
            try
            {
                if (string.IsNullOrEmpty(Engine.Model.ClientId))
                {
                    throw new LpEmptyClientIdException();
                }
                long timestampOnStart = EngineUtils.CurrentTimestampMilis;
                LpLogger.TaskWasStarted(ToString(), timestampOnStart);
                Response response = ServerRequester.SendPostRequest(SubmitFormRequest.Generate(_formCard)).Result;
                if (response == null)
                {
                    throw new LpNoResponseException("No response for CheckPromoCodeTask");
                }
                if (!(response is SubmitFormResponse))
                {
                    // Server didn't fill some required params or returned undefined error
                    throw new LpUnexpectedResponseException(response);
                }
                // The frontend calls and the sync scheduling run while holding Model.Lock, so they
                // cannot interleave with other code that takes the same lock.
                lock (Model.Lock)
                {
                    LpBackend.Instance.Frontend.HideLoadingIndicator();
                    if ((response as SubmitFormResponse).Success)
                    {
                        ApplicationMessage.CreateOkMessage(MessageLogicType.SubmitFormResult, 
                            (response as SubmitFormResponse).ResultText, delegate
                                {
                                    LpBackend.Instance.Frontend.ShowMainScreen();
                                });
                        // Only a successful submit triggers the sync.
                        Engine.ScheduleUberSync();
                    }
                    else
                    {
                        ApplicationMessage.CreateOkMessage(MessageLogicType.SubmitFormResult,
                            (response as SubmitFormResponse).ResultText, null);
                    }
                }
                // Reached on both success and refusal, and skipped when anything above throws,
                // since the general catch does not save.
                Engine.ScheduleSaveModelImmediately(false);
                long timestampOnStop = EngineUtils.CurrentTimestampMilis;
                LpLogger.TaskWasCompleted(ToString(), timestampOnStop, (timestampOnStop - timestampOnStart));
            }
            catch (LpEmptyClientIdException clientIdException)
            {
                throw new LpEmptyClientIdException("No clientId", clientIdException);
            }
            catch (Exception)
            {
                // There is no rethrow here: unlike the delivery and menu tasks, a failure ends in
                // this handler and Execute returns normally.
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                ApplicationMessage.CreateOkMessage(MessageLogicType.SorryFunctionUnvailable, I18N.SORRY_FUNCTION_UNVAILABLE, null);
                LpBackend.Instance.Frontend.ShowMainScreen();
            }
            finally
            {
                LpBackend.Instance.Frontend.HideLoadingIndicator();
            }
        }
    }
}
