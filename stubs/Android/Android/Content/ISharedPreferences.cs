// Stand-in for the Android host: android.content.SharedPreferences.
namespace Android.Content
{
    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();
    }
}
