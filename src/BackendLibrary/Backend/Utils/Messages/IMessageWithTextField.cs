/*
 * View of a text field message; it gives the entered text.
 */
namespace BackendLibrary.Backend.Utils.Messages
{
    public interface IMessageWithTextField : IFrontendMessage
    {
        string GetTextFieldAnswer();
    }
}
