namespace BackendLibrary.Backend.ModelFolder.Internal
{
    /// <summary>
    /// What the server asks the client to delete before it restarts.
    /// </summary>
    public class Wipe
    {
        public bool DeleteModel { get; set; }
        public bool DeleteImages { get; set; }
        public bool DeleteLogs { get; set; }
    }
}
