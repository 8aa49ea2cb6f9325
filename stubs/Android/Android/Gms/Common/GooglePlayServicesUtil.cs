// Stand-in for the Android host: Android.Gms.Common.GooglePlayServicesUtil; Play Services are installed.
using Android.App;
using Android.Content;

namespace Android.Gms.Common
{
    public class GooglePlayServicesUtil : Java.Lang.Object
    {
        public static int IsGooglePlayServicesAvailable(Context context)
        {
            return ConnectionResult.Success;
        }

        // Missing (1), out of date (2), disabled (3) and invalid (9) services are the ones the user can mend.
        public static bool IsUserRecoverableError(int errorCode)
        {
            return errorCode == 1 || errorCode == 2 || errorCode == 3 || errorCode == 9;
        }

        public static Dialog GetErrorDialog(int errorCode, Activity activity, int requestCode)
        {
            return new AlertDialog.Builder(activity).SetMessage("Google Play services are not available (error " + errorCode + ").").Create();
        }
    }
}
