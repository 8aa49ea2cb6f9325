namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// Kind of an "error" reply; each has its own handler in FailEventsHandler.
    /// </summary>
    public enum ErrorType
    {
        NotRegistered,
        BadRequest,
        BadServer,
        InternalError,
        ForceUpdate
    }
}
