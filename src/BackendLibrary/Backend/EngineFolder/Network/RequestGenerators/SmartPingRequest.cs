/*
 * Returns the constant query string ?smart-ping=true without reading any state.
 */
namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    public class SmartPingRequest : Request
    {
        public static string Generate()
        {
            return "?smart-ping=true";
        }
    }
}
