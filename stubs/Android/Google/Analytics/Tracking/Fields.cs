// Stand-in for Google Analytics v3 (Google.Analytics.Tracking): hit field names.
namespace Google.Analytics.Tracking
{
    public class Fields
    {
        public const string ScreenName = "&cd";
    }
}
