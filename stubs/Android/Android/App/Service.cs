// Stand-in for the Android host: android.app.Service.
using Android.Content;

namespace Android.App
{
    public abstract class Service : ContextWrapper
    {
    }
}
