using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.EngineFolder.Storage;
using BackendLibrary.Backend.ModelFolder;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    /// <summary>
    /// Registers the device and takes the client id and public id the server gives it. A rejected
    /// registration fails the loading with the server's reason.
    /// </summary>
    public class RegisterTask : RequestTask
    {
        protected override bool NeedsClientId
        {
            get { return false; }
        }

        protected override void Run()
        {
            var response = Send<RegisterResponse>(RegisterRequest.Generate());
            if (!response.Accepted)
            {
                FailEventsHandler.OnNecessaryTaskFailed(this, "Registration rejected: " + response.RejectedReason,
                    string.IsNullOrEmpty(response.RejectedReason) ? null : response.RejectedReason);
                return;
            }
            // The client id is saved with the model's, so the saved one matches the model.
            lock (Model.Lock)
            {
                EngineUtils.CorrectTime(response.CurrentServerTimestamp);
                Engine.Model.ClientId = response.ClientId;
                Engine.Model.PublicId = response.PublicId;
                Engine.Model.MultiCity = response.MultiCity;
                Engine.Model.MultiLanguage = response.MultiLanguage;
                Engine.Model.SelectedCityId = response.SelectedCityId;
                Engine.Model.SelectedLanguageId = response.SelectedLanguageId;
                ModelCache.SaveClientId();
            }
        }

        public override string ToString()
        {
            return "RegisterTask";
        }
    }
}
