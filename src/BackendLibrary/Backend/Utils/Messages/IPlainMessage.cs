/*
 * Marker for the plain text message view; it adds no members.
 */
namespace BackendLibrary.Backend.Utils.Messages
{
    public interface IPlainMessage : IFrontendMessage
    {
    }
}
