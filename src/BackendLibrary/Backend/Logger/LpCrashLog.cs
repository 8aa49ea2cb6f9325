namespace BackendLibrary.Backend.Logger
{
    /// <summary>
    /// A crash report: the client it happened to and its text.
    /// </summary>
    public class LpCrashLog
    {
        public string ClientId { get; private set; }
        public string Message { get; private set; }

        public LpCrashLog(string clientId, string message)
        {
            ClientId = clientId;
            Message = message;
        }
    }
}
