/*
 * Sends a change-language request and checks that the reply has the expected type, changing no
 * model state. Unlike ChangeCityTask it has no AggregateException handler, so request failures
 * from Result are wrapped like any other error. Its optional failures show no message.
 */
using System;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.Utils;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
	public class ChangeLanguageTask : Task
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

				var response = ServerRequester.SendPostRequest(ChangeLanguageRequest.Generate()).Result;
				if (response == null)
				{
					throw new LpNoResponseException("No response for " + ToString());
				}
				if (!(response is ChangeLanguageResponse))
				{
					throw new LpUnexpectedResponseException(response);
				}

				// On success, optional runs hide the loading indicator and raise the info-screen
				// event.
				if (!IsNecessaryTask)
				{
					LpBackend.Instance.Frontend.HideLoadingIndicator();
					FailEventsHandler.OnChangeLanguageOnInfoScreen();
				}

				var timeStamp = EngineUtils.CurrentTimestampMilis;
				LpLogger.TaskWasCompleted(ToString(), timeStamp, timeStamp - startTimestamp);
			}
			catch (LpEmptyClientIdException e)
			{
				// Rewrapped so that a missing client id keeps its own exception type instead of
				// becoming a task failure.
				throw new LpEmptyClientIdException("No clientId", e);
			}
			catch (Exception e)
			{
				if (IsNecessaryTask)
				{
					throw new LpNecessaryTaskFailedException("ChangeLanguageTask failed", e);
				}
				throw new LpOptionalTaskFailedException("ChangeLanguageTask failed", e);
			}
		}

		public override string ToString()
		{
			return "ChangeLanguageTask";
		}
	}
}
