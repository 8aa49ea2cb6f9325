// Stand-in for the Android host: the org.xml.sax.helpers package, which the app only imports.
namespace Org.Xml.Sax.Helpers
{
    internal class DefaultHandler
    {
    }
}
