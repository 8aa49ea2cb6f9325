// Stand-in for the Android host: Android.Runtime.JniHandleOwnership.
namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        TransferLocalRef = 1
    }
}
