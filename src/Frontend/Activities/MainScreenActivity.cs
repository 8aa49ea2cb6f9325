using System.Globalization;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BackendLibrary;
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

            _listView = FindViewById<ExpandableListView>(Resource.Id.mainScreenList);
            _adapter = new MainScreenListAdapter();
            _listView.SetAdapter(_adapter);
            // The row carries its card id under tag2, set by the adapter.
            _listView.ChildClick += (sender, args) => LpBackend.Instance.OnClickedCardOnMainScreen((int)args.ClickedView.GetTag(Resource.Id.tag2));
            ShowContent();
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
