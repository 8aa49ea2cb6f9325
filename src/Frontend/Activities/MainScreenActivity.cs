using System.Globalization;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using Frontend.Helpers;

namespace Frontend.Activities
{
    /// <summary>
    /// The loyalty main screen: points, the info button and the sections with their cards. A card
    /// tap goes to the backend, which opens the card's screen.
    /// </summary>
    [Activity(Theme = "@style/Theme.LP", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainScreenActivity : BaseActivity
    {
        private ExpandableListView _listView;
        private MainScreenListAdapter _adapter;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.MainScreen);

            FindViewById<Button>(Resource.Id.mainScreenInfoButton).Click += (sender, args) => LpBackend.Instance.Frontend.ShowInfoScreen();
            FindViewById<Button>(Resource.Id.mainScreenMenuButton).Click += (sender, args) => LpBackend.Instance.Frontend.ShowDeliveryOrMenuScreen();

            _listView = FindViewById<ExpandableListView>(Resource.Id.mainScreenList);
            _adapter = new MainScreenListAdapter();
            _listView.SetAdapter(_adapter);
            // The row carries its card id under tag2, set by the adapter.
            _listView.ChildClick += (sender, args) => LpBackend.Instance.OnClickedCardOnMainScreen((int)args.ClickedView.GetTag(Resource.Id.tag2));
            ShowContent();
        }

        /// <summary>
        /// Hints not shown yet come first; the waiting messages follow when no hint is up.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            LpBackend.Instance.ShowMainScreenHints();
            Engine.MessageCenter.TryToShowNextMessage();
        }

        protected override void OnContentUpdated(Bundle bundle = null)
        {
            _adapter.NotifyDataSetChanged();
            ShowContent();
        }

        /// <summary>
        /// Parent sections are always open; child sections open and close with their arrow row.
        /// </summary>
        private void ShowContent()
        {
            var points = FindViewById<TextView>(Resource.Id.mainScreenPoints);
            points.Text = LpBackend.Instance.Points.ToString(CultureInfo.InvariantCulture);
            points.Visibility = LpBackend.Instance.IsFeatureActive("hide_points_everywhere") ? ViewStates.Gone : ViewStates.Visible;
            // The menu opens once it has been synced.
            var menuButton = FindViewById<Button>(Resource.Id.mainScreenMenuButton);
            menuButton.Visibility = LpBackend.Instance.Menu == null ? ViewStates.Gone : ViewStates.Visible;
            menuButton.Text = LpBackend.Instance.Menu == null ? null : LpBackend.Instance.Menu.Header;
            for (int i = 0; i < _adapter.GroupCount; i++)
            {
                if (_adapter.GetSection(i) is ParentSection)
                {
                    _listView.ExpandGroup(i);
                }
            }
        }

        public void ScrollToTop()
        {
            _listView.SetSelection(0);
        }
    }
}
