/*
 * Two phone-confirmation reply shapes carry the same pair of values: a status string and a result
 * text. PhoneConfirmationGetSmsCodeResponseParser fills the SMS-code shape and leaves ResultText
 * empty when absent.
 */
#region

using BackendLibrary.Backend.EngineFolder.Network.ResponseParsers;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Questions;

#endregion

namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public class PhoneConfirmationFinalResponse : Response
    {
        public string ConfirmationStatus { get; set; }
        public string ResultText { get; set; }
    }

    public class PhoneConfirmationGetSmsCodeResponse : Response
    {
        public string ConfirmationStatus { get; set; }
        public string ResultText { get; set; }
    }
}
