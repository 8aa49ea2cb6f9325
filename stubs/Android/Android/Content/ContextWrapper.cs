// Stand-in for the Android host: android.content.ContextWrapper.
namespace Android.Content
{
    public class ContextWrapper : Context
    {
        public Context ApplicationContext
        {
            get { return Android.App.Host.Application; }
        }

        public Context BaseContext
        {
            // Returns itself, unlike Android, which gives the wrapped base context.
            get { return this; }
        }

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return SharedPreferences.Get(name);
        }
    }
}
