namespace BackendLibrary.Backend.Utils.Messages
{
    /// <summary>
    /// The view the frontend made for a message.
    /// </summary>
    public interface IFrontendMessage
    {
        void ShowMessage();
    }
}
