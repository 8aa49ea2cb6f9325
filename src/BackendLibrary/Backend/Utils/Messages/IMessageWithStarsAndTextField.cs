/*
 * View that reports its star rating and text field contents.
 */
namespace BackendLibrary.Backend.Utils.Messages
{
    public interface IMessageWithStarsAndTextField : IFrontendMessage
    {
        string GetTextFieldAnswer();

        int GetRatingNumber();
    }
}
