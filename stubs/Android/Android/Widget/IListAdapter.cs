// Stand-in for the Android host: android.widget.ListAdapter.
namespace Android.Widget
{
    public interface IListAdapter : IAdapter
    {
    }
}
