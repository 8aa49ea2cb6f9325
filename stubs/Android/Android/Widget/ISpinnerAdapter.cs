// Stand-in for the Android host: android.widget.SpinnerAdapter.
namespace Android.Widget
{
    public interface ISpinnerAdapter : IAdapter
    {
    }
}
