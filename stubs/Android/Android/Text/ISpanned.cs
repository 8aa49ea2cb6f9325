// Stand-in for the Android host: android.text.Spanned.
namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence
    {
    }
}
