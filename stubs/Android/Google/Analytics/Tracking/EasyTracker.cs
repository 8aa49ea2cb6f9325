// Stand-in for Google Analytics v3 (Google.Analytics.Tracking): the app's one tracker.
using Android.Content;

namespace Google.Analytics.Tracking
{
    public class EasyTracker : Tracker
    {
        private static readonly EasyTracker Instance = new EasyTracker();

        public static EasyTracker GetInstance(Context context)
        {
            return Instance;
        }
    }
}
