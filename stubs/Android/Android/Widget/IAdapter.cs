// Stand-in for the Android host: android.widget.Adapter.
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Unlike Android's Adapter, this stub has no IsEmpty, view types or data set observers.
    /// </summary>
    public interface IAdapter
    {
        int Count { get; }

        Java.Lang.Object GetItem(int position);

        long GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);
    }
}
