/*
 * Reply to a language change; it adds no members to Response.
 */
namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public class ChangeLanguageResponse : Response
    {
    }
}
