// Stand-in for the Android host: the framework resource ids (android.R) the app names.
namespace Android
{
    public class Resource
    {
        public class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
        }

        public class Style
        {
            public const int ThemeBlackNoTitleBar = 16973830;
        }
    }
}
