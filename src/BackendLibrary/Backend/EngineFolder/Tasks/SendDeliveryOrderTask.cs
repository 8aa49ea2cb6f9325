/*
 * Posts the request built by AddDeliveryOrderRequest.Generate, waits for the answer and passes it
 * to the backend. An accepted order goes to OnDeliveryOrderAccepted with the server's text, and a
 * refused one is shown to the user as an OK message. An empty client id stops the task before any
 * request and is rethrown wrapped. Any other failure shows a checkout-not-completed message and is
 * rethrown as LpOptionalTaskFailedException. The loading indicator is hidden in finally, so it is
 * hidden on every path.
 */
using System;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary.Utils.i18n;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    public class SendDeliveryOrderTask : Task
    {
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
                // .Result blocks this thread until the post finishes. A faulted request surfaces
                // here as an exception and lands in the general catch, just like a null or wrongly
                // typed response.
                Response response = ServerRequester.SendPostRequest(AddDeliveryOrderRequest.Generate()).Result;
                if (response == null)
                {
                    throw new LpNoResponseException("No response for AddDeliveryOrder");
                }
                if (!(response is AddDeliveryOrderResponse))
                {
                    // Server didn't fill some required params or returned undefined error
                    throw new LpUnexpectedResponseException(response);
                }
                // We receive here if server accept request
                if ((response as AddDeliveryOrderResponse).Accepted)
                {
                    LpBackend.Instance.OnDeliveryOrderAccepted((response as AddDeliveryOrderResponse).ResultText);
                }
                else
                {
                    LpBackend.Instance.Frontend.HideLoadingIndicator();
                    ApplicationMessage.CreateOkMessage(MessageLogicType.DeliveryCheckoutResult,
                        (response as AddDeliveryOrderResponse).ResultText, null);
                }
                // Runs for both accepted and refused orders, but not when an earlier step throws.
                Engine.ScheduleSaveModelImmediately(false);
                long timestampOnStop = EngineUtils.CurrentTimestampMilis;
                LpLogger.TaskWasCompleted(ToString(), timestampOnStop, (timestampOnStop - timestampOnStart));
            }
            catch (LpEmptyClientIdException clientIdException)
            {
                // Because it is thrown from a catch block, the general handler below does not
                // catch it, so an empty client id shows no message and is not turned into an
                // optional-task failure.
                throw new LpEmptyClientIdException("No clientId", clientIdException);
            }
            catch (Exception exc)
            {
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                ApplicationMessage.CreateOkMessage(MessageLogicType.DeliveryCheckoutNotCompleted,
                    I18N.CHECKOUT_NOT_COMPLETED, null);
                // In this case this task throws an exception only to be catched and exceptions
                // should be only handled in OptionalTasks, so we throw here one more exception
                throw new LpOptionalTaskFailedException(ToString() + " failed", exc);
            }
            finally
            {
                LpBackend.Instance.Frontend.HideLoadingIndicator();
            }
        }

        public override string ToString()
        {
            return "SendDeliveryOrderTask";
        }
    }
}
