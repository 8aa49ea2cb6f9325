// Stand-in for the Android host: Context.MODE_* values.
namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0
    }
}
