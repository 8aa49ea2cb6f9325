/*
 * Error reply carrying an error type, a server root and update info; UpdateInfo is a field, not a
 * property.
 */
using BackendLibrary.Backend.ModelFolder;

namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public class ErrorResponse : Response
    {
        public ErrorType ErrorType { get; set; }

        public string ServerRoot { get; set; }

        public UpdateInfo UpdateInfo;
    }
}
