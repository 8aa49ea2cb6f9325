// Stand-in for the Android host: DialogFragment.STYLE_* values.
namespace Android.App
{
    public enum DialogFragmentStyle
    {
        NoTitle = 1,
        NoFrame = 2
    }
}
