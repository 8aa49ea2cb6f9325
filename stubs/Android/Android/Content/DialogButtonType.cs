// Stand-in for the Android host: DialogInterface.BUTTON_* values.
namespace Android.Content
{
    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2
    }
}
