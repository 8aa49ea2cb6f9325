namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// Where to get a newer version of the app, for the forced and the polite update messages.
    /// </summary>
    public class UpdateInfo
    {
        public string UpdateUrl { get; set; }
    }
}
