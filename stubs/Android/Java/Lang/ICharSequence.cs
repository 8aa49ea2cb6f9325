// Stand-in for the Android host: java.lang.CharSequence.
namespace Java.Lang
{
    public interface ICharSequence
    {
    }
}
