// Stand-in for the Android host: Android.Gms.Common.ConnectionResult.
namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
    }
}
