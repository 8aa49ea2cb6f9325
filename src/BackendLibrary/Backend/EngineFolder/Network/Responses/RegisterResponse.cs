/*
 * Holds a register reply: acceptance with a rejection reason, server time and the client's public
 * and client ids. It also says whether language and city choice is offered, with the selected ids,
 * and carries first-install data.
 */
namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public class RegisterResponse : Response
    {
        public long CurrentServerTimestamp { get; set; }

        public bool Accepted { get; set; }

        public string RejectedReason { get; set; }

        public int PublicId { get; set; }

        public string ClientId { get; set; }

        public bool MultiLanguage { get; set; }

        public bool MultiCity { get; set; }

        public int SelectedLanguageId { get; set; }

        public int SelectedCityId { get; set; }

        public bool FirstInstall { get; set; }

        public long FirstInstallTimestamp { get; set; }
    }
}
