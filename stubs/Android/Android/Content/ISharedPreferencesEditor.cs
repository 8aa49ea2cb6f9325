// Stand-in for the Android host: android.content.SharedPreferences.Editor.
namespace Android.Content
{
    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);

        bool Commit();
    }
}
