/*
 * Fetches the language list and a prompt from the server, hides the loading indicator and opens a
 * select-language message with OK and Cancel texts from I18N. OnFailed hides the indicator too, so
 * a failed request does not leave it showing.
 */
using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Utils.Messages;
using BackendLibrary.Utils.i18n;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    /// <summary>
    /// Loads the partner's languages and lets the user pick one; the choice is sent by
    /// ChangeLanguageTask.
    /// </summary>
    public class GetLanguagesTask : RequestTask
    {
        protected override void Run()
        {
            var response = Send<GetLanguagesResponse>(GetLanguagesRequest.Generate());
            LpBackend.Instance.Frontend.HideLoadingIndicator();
            ApplicationMessage.CreateSelectLanguageMessage(response.TextToAskLanguage, response.Languages, I18N.OK, I18N.CANCEL,
                delegate { });
        }

        protected override void OnFailed()
        {
            LpBackend.Instance.Frontend.HideLoadingIndicator();
        }

        public override string ToString()
        {
            return "GetLanguagesTask";
        }
    }
}
