// Stand-in for the Android host: Android.Util.IPrinter.
namespace Android.Util
{
    public interface IPrinter
    {
        void Println(string x);
    }
}
