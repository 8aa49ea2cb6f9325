namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// Kind of a client action whose outcome the server reports in a later sync.
    /// </summary>
    public enum PendingType
    {
        PresentValidation,
        RemotePresentValidation,
        BonusCardValidation,
        PayWithPointsValidation,
        FormSubmit
    }
}
