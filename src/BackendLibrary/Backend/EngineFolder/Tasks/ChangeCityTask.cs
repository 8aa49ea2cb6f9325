/*
 * Sends a change-city request, stores the public id and client id from the reply in the model, and
 * saves the client id. How failures surface depends on IsNecessaryTask. Necessary runs wrap them
 * in LpNecessaryTaskFailedException. Optional runs hide the loading indicator, show a sorry
 * message and throw LpOptionalTaskFailedException.
 */
using System;
using System.Threading;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.EngineFolder.Storage;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Utils;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary.Utils.i18n;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
	public class ChangeCityTask : Task
	{
		public override void Execute()
		{
			try
			{
				if (string.IsNullOrEmpty(Engine.Model.ClientId))
				{
					throw new LpEmptyClientIdException();
				}

				var startTimestamp = EngineUtils.CurrentTimestampMilis;
				LpLogger.TaskWasStarted(ToString(), startTimestamp);

				// Result blocks until the request finishes and wraps its exceptions in
				// AggregateException, which the first catch handles.
				var response = ServerRequester.SendPostRequest(ChangeCityRequest.Generate()).Result;
				if (response == null)
				{
					throw new LpNoResponseException("No response for " + ToString());
				}
				if (!(response is ChangeCityResponse))
				{
					throw new LpUnexpectedResponseException(response);
				}

				// Both ids and the saved copy are updated under the lock, so lock holders see both
				// ids change together.
				lock (Model.Lock)
				{
					Engine.Model.PublicId = ((ChangeCityResponse)response).PublicId;
					Engine.Model.ClientId = ((ChangeCityResponse)response).ClientId;
					ModelCache.SaveClientId();
				}

				if (!IsNecessaryTask)
				{
					LpBackend.Instance.Frontend.HideLoadingIndicator();
					FailEventsHandler.OnChangeCityOnInfoScreen();
				}

				var timeStamp = EngineUtils.CurrentTimestampMilis;
				LpLogger.TaskWasCompleted(ToString(), timeStamp, timeStamp - startTimestamp);
			}
			catch (AggregateException ae)
			{
				// The four network exceptions are rethrown unwrapped, and the catches below do not
				// catch this throw. Any other inner exception becomes
				// LpNecessaryTaskFailedException, whatever IsNecessaryTask is.
				var innerException = ae.InnerException;
				if (innerException is LpCafeInternetException || innerException is LpNoResponseException || 
					innerException is LpUnexpectedResponseException || innerException is LpErrorResponseStatusException)
				{
					throw innerException;
				}
				throw new LpNecessaryTaskFailedException(ToString() + " failed", innerException);
			}
			catch (LpEmptyClientIdException e)
			{
				throw new LpEmptyClientIdException("No clientId", e);
			}
			catch (Exception e)
			{
				if (IsNecessaryTask)
				{
					throw new LpNecessaryTaskFailedException("ChangeCityTask failed", e);
				}
				LpBackend.Instance.Frontend.HideLoadingIndicator();
				ApplicationMessage.CreateOkMessage(MessageLogicType.SorryFunctionUnvailable, I18N.SORRY_FUNCTION_UNVAILABLE);
				throw new LpOptionalTaskFailedException("ChangeCityTask failed", e);
			}
		}

		public override string ToString()
		{
			return "ChangeCityTask";
		}
	}
}
