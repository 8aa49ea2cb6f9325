/*
 * Marker for the points message view; it adds no members.
 */
namespace BackendLibrary.Backend.Utils.Messages
{
    public interface IMessageWithPoints : IFrontendMessage
    {
    }
}
