namespace BackendLibrary.Backend.Utils.Messages
{
    /// <summary>
    /// How the frontend shows a message, and so which IFrontend Create...Message makes its view.
    /// </summary>
    public enum MessageVisualType
    {
        PlainTextMessage,
        MessageWithPoints,
        MessageWithSelection,
        MessageWithCheckBox,
        MessageWithTextField,
        MessageWithStarsAndTextField
    }
}
