// Stand-in for the Android host: View layer types.
namespace Android.Views
{
    public enum LayerType
    {
        Software = 1
    }
}
