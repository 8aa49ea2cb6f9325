// Stand-in for the Android host: RelativeLayout rules.
namespace Android.Widget
{
    public enum LayoutRules
    {
        AlignParentBottom = 12,
        CenterHorizontal = 14
    }
}
