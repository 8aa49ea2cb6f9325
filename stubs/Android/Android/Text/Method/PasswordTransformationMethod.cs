// Stand-in for the Android host: android.text.method.PasswordTransformationMethod.
namespace Android.Text.Method
{
    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
    }
}
