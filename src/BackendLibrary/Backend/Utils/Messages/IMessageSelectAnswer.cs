/*
 * View of a selection message; it reports the chosen entry.
 */
namespace BackendLibrary.Backend.Utils.Messages
{
    public interface IMessageSelectAnswer : IFrontendMessage
    {
        string GetSelectorAnswer();
    }
}
