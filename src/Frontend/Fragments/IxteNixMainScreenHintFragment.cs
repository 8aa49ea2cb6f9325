using Android.OS;
using Android.Views;
using Android.Widget;
using BackendLibrary.Utils.i18n;

namespace Frontend.Fragments
{
    /// <summary>
    /// Full-screen hint over the main screen of this partner flavour. A tap anywhere closes it.
    /// </summary>
    public class IxteNixMainScreenHintFragment : Android.Support.V4.App.DialogFragment
    {
        public static IxteNixMainScreenHintFragment NewInstance()
        {
            return new IxteNixMainScreenHintFragment();
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Translucent and without a title, as the other hints.
            SetStyle((int)Android.App.DialogFragmentStyle.NoTitle, 16973840);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.IxteNixMainScreenHint, null);
            view.FindViewById<TextView>(Resource.Id.ixteNixHintPressToContinue).Text = I18N.PRESS_TO_CONTINUE;
            view.Click += delegate { Dismiss(); };
            return view;
        }
    }
}
