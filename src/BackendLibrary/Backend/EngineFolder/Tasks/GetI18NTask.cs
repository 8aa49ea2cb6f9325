using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Utils.i18n;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    /// <summary>
    /// Loads the partner's texts in the chosen language; they take the place of the built-in ones.
    /// </summary>
    public class GetI18NTask : RequestTask
    {
        protected override void Run()
        {
            I18N.SetServerTexts(Send<GetI18NResponse>(GetI18NRequest.Generate()).ServerTexts);
        }

        public override string ToString()
        {
            return "GetI18NTask";
        }
    }
}
