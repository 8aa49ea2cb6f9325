/*
 * Asks the server for the partner's cities and hands them to a city choice message with OK and
 * Cancel labels. The loading indicator is hidden whether the request succeeds or fails, since
 * OnFailed runs before RequestTask passes the failure on.
 */
using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary.Utils.i18n;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    /// <summary>
    /// Loads the partner's cities and lets the user pick one; the choice is sent by ChangeCityTask.
    /// </summary>
    public class GetCitiesTask : RequestTask
    {
        protected override void Run()
        {
            var response = Send<GetCitiesResponse>(GetCitiesRequest.Generate());
            LpBackend.Instance.Frontend.HideLoadingIndicator();
            // The last argument is an empty delegate, so nothing extra happens in this task when
            // the message is answered.
            ApplicationMessage.CreateSelectCityMessage(response.TextToAskCity, response.Cities, I18N.OK, I18N.CANCEL, delegate { });
        }

        protected override void OnFailed()
        {
            LpBackend.Instance.Frontend.HideLoadingIndicator();
        }

        public override string ToString()
        {
            return "GetCitiesTask";
        }
    }
}
