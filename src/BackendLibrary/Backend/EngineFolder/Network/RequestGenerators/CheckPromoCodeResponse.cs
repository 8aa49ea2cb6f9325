/*
 * Holds a promo-code check reply with a result, a text and phone-confirmation data. It derives
 * from Response even though it sits in the RequestGenerators namespace.
 */
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.ModelFolder.Internal;

namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    public class CheckPromoCodeResponse : Response
    {
        public string Result { get; set; }

        public string ResultText { get; set; }

        public PhoneConfirmation PhoneConfirmation { get; set; }
    }
}
