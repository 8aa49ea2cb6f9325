/*
 * View of a checkbox message; it reports whether the box is ticked.
 */
namespace BackendLibrary.Backend.Utils.Messages
{
    public interface IMessageWithCheckBox : IFrontendMessage
    {
        bool GetCheckBoxState();
    }
}
