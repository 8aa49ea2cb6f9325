// Stand-in for the Android host: android.text.InputFilter.
namespace Android.Text
{
    public interface IInputFilter
    {
    }
}
