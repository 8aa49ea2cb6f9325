using BackendLibrary.Backend.EngineFolder.Network.RequestGenerators;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Utils.Messages;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    /// <summary>
    /// Checks the promo code the user entered. An accepted code is not asked for again, and its
    /// points come with the sync that follows; a rejected one may be entered again.
    /// </summary>
    public class CheckPromoCodeTask : RequestTask
    {
        private readonly string _code;

        public CheckPromoCodeTask(string code)
        {
            _code = code;
        }

        protected override void Run()
        {
            lock (Model.Lock)
            {
                Engine.Model.EnteredPromoCode = _code;
            }
            var response = Send<CheckPromoCodeResponse>(CheckPromoCodeRequest.Generate());
            LpBackend.Instance.Frontend.HideLoadingIndicator();
            if (response.Result != "accepted")
            {
                ApplicationMessage.CreateWrongPromoCodeMessage(string.IsNullOrEmpty(response.ResultText) ? null : response.ResultText);
                return;
            }
            Engine.DoNotAskUserAboutPromoCodeAnymore = true;
            lock (Model.Lock)
            {
                Engine.Model.DoNotAskUserAboutPromoCodeAnymore = true;
                if (response.PhoneConfirmation != null)
                {
                    Engine.Model.PhoneConfirmation = response.PhoneConfirmation;
                }
            }
            Engine.ScheduleSaveModelImmediately();
            // The code may be credited only to a confirmed phone: its screen opens from the result's OK.
            var phoneConfirmation = response.PhoneConfirmation;
            ApplicationMessage.CreateOkMessage(MessageLogicType.AskForPromoCode, response.ResultText, new Message.PositiveButtonClick(() =>
            {
                if (phoneConfirmation != null && phoneConfirmation.IsRequired && !phoneConfirmation.IsConfirmed)
                {
                    LpBackend.Instance.Frontend.ShowPhoneConfirmationEnterPhoneScreen(phoneConfirmation.TextWhyConfirm);
                }
            }));
            Engine.ScheduleUberSync();
        }

        protected override void OnFailed()
        {
            LpBackend.Instance.Frontend.HideLoadingIndicator();
        }

        public override string ToString()
        {
            return "CheckPromoCodeTask";
        }
    }
}
