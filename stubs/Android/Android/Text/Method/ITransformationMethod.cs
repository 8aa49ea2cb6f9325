// Stand-in for the Android host: android.text.method.TransformationMethod.
namespace Android.Text.Method
{
    public interface ITransformationMethod
    {
    }
}
