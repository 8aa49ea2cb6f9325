// Stand-in for the Android host: android.text.method.MovementMethod.
namespace Android.Text.Method
{
    public interface IMovementMethod
    {
    }
}
