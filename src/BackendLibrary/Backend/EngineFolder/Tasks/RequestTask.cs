using System;
using System.Runtime.ExceptionServices;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    /// <summary>
    /// A task that sends requests and applies the replies. Network and reply errors are rethrown
    /// unwrapped, so the worker can route them; any other failure becomes a necessary or optional
    /// task failure, as IsNecessaryTask says.
    /// </summary>
    public abstract class RequestTask : Task
    {
        /// <summary>
        /// Every request but register carries the client id, so without one nothing is sent.
        /// </summary>
        protected virtual bool NeedsClientId
        {
            get { return true; }
        }

        public override void Execute()
        {
            try
            {
                if (NeedsClientId && string.IsNullOrEmpty(Engine.Model.ClientId))
                {
                    throw new LpEmptyClientIdException();
                }
                long startTimestamp = EngineUtils.CurrentTimestampMilis;
                LpLogger.TaskWasStarted(ToString(), startTimestamp);
                Run();
                long timeStamp = EngineUtils.CurrentTimestampMilis;
                LpLogger.TaskWasCompleted(ToString(), timeStamp, timeStamp - startTimestamp);
            }
            catch (LpEmptyClientIdException e)
            {
                throw new LpEmptyClientIdException("No clientId", e);
            }
            catch (Exception e)
            {
                OnFailed();
                if (e is LpCafeInternetException || e is LpNoResponseException ||
                    e is LpUnexpectedResponseException || e is LpErrorResponseStatusException)
                {
                    throw;
                }
                if (IsNecessaryTask)
                {
                    throw new LpNecessaryTaskFailedException(ToString() + " failed", e);
                }
                throw new LpOptionalTaskFailedException(ToString() + " failed", e);
            }
        }

        protected abstract void Run();

        /// <summary>
        /// Runs before any failure is passed on; tasks the user started undo their UI state here.
        /// </summary>
        protected virtual void OnFailed()
        {
        }

        /// <summary>
        /// Sends the request and returns the reply, which must be of type T. An "error" reply is
        /// unexpected too; the worker hands it to FailEventsHandler by its error type.
        /// </summary>
        protected T Send<T>(string request) where T : Response
        {
            Response response = null;
            try
            {
                // .Result wraps request failures in an AggregateException; the inner one is
                // rethrown with its own stack.
                response = ServerRequester.SendPostRequest(request).Result;
            }
            catch (AggregateException ae)
            {
                ExceptionDispatchInfo.Capture(ae.InnerException).Throw();
            }
            if (response == null)
            {
                throw new LpNoResponseException("No response for " + ToString());
            }
            if (!(response is T))
            {
                throw new LpUnexpectedResponseException(response);
            }
            return (T)response;
        }
    }
}
