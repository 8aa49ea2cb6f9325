// Stand-in for the Android host: the java.net package, which the app only imports.
namespace Java.Net
{
    internal class URL
    {
    }
}
