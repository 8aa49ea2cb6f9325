/*
 * Debug screen that lets a developer clear the cache, run a sync, send logs, and change the stored
 * server URL and partner id. On create it fills the partner id field, maps the backend's stored
 * URL to a known server, shows that server's URL and checks its radio button. The five radio
 * buttons form one exclusive group by hand: each one, when checked, clears the other four and
 * writes its server's URL into the URL text view. That text view, not the radio state, is what the
 * save button sends to the backend, together with the partner id parsed from the input field.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Utils;
using Convert = System.Convert;
using String = System.String;

namespace Frontend.Activities {
    /// <summary>
    /// Portrait-only activity. Every action goes through LpBackend.Instance, and the class keeps no
    /// fields of its own beyond what it looks up with FindViewById.
    /// </summary>
    [Activity(Theme = "@style/Theme.LP", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DebugActivity : BaseActivity {
        /// <summary>
        /// Order matters here: the radio buttons are set to match the current server before any
        /// CheckedChange handler is attached, so that initial check runs no handler and does not
        /// rewrite the URL text.
        /// </summary>
        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.DebugActivity);
            // These three buttons only forward the tap to backend handlers; the screen neither
            // waits for nor shows their result.
            FindViewById<Button>(Resource.Id.debugActivityClearCacheButton).Click += (sender, args) => LpBackend.Instance.OnClickedClearCacheOnDebugScreen();
            FindViewById<Button>(Resource.Id.debugActivityPerformSyncButton).Click += (sender, args) => LpBackend.Instance.OnClickedDoSyncOnDebugScreen();
            FindViewById<Button>(Resource.Id.debugActivitySendLogButton).Click += (sender, args) => LpBackend.Instance.OnClickedSendLogsOnDebugScreen();

            var partnerIdInput = FindViewById<EditText>(Resource.Id.debugActivityPartnerIdInput);
            // The stored partner id is shown as editable text; the save button later parses
            // whatever the field then holds back into an int.
            partnerIdInput.Text = LpBackend.Instance.PartnerId.ToString();
            var serverUrlTextView = FindViewById<TextView>(Resource.Id.debugActivityServerUrlTextView);
            // The displayed URL is taken from the matched server's UrlGet, not from the raw stored
            // string.
            var currentServer = Server.GetServerByUrl(LpBackend.Instance.ServerUrl);
            // Starting from all five unchecked ensures at most one ends up checked below; if the
            // current server equals none of the five compared values, no button is checked.
            UncheckAllRadioButtons();
            serverUrlTextView.Text = currentServer.UrlGet;

            // At most one branch can match, e.g. a stored URL that maps to TEST_SERVER checks only
            // the test button.
            if (currentServer == Server.RELEASE_SERVER) {
                FindViewById<RadioButton>(Resource.Id.debugActivityUseReleaseServerRadioButton).Checked = true;
            }
            else if (currentServer == Server.TEST_SERVER) {
                FindViewById<RadioButton>(Resource.Id.debugActivityUseTestServerRadioButton).Checked = true;
            }
            else if (currentServer == Server.ALPHA_TEST_SERVER) {
                FindViewById<RadioButton>(Resource.Id.debugActivityUseAlphaTestServerRadioButton).Checked = true;
            }
            else if (currentServer == Server.AUTOTEST_SERVER) {
                FindViewById<RadioButton>(Resource.Id.debugActivityUseAutotestServerRadioButton).Checked = true;
            }
            else if (currentServer == Server.ZUKOV_SERVER) {
                FindViewById<RadioButton>(Resource.Id.debugActivityUseZukovServerRadioButton).Checked = true;
            }

            // CheckedChange also fires on unchecking, when another handler clears this box; only
            // the box that became checked clears the others and sets its server's URL.
            FindViewById<RadioButton>(Resource.Id.debugActivityUseReleaseServerRadioButton).CheckedChange += (sender, args) => {
                     if (!args.IsChecked) return;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseTestServerRadioButton).Checked = false;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseAlphaTestServerRadioButton).Checked = false;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseAutotestServerRadioButton).Checked = false;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseZukovServerRadioButton).Checked = false;
                     // The text view now holds the release URL, which is the value the save button
                     // will submit.
                     serverUrlTextView.Text = Server.RELEASE_SERVER.UrlGet;
                };
            FindViewById<RadioButton>(Resource.Id.debugActivityUseTestServerRadioButton).CheckedChange += (sender, args) => {
                     if (!args.IsChecked) return;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseReleaseServerRadioButton).Checked = false;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseAlphaTestServerRadioButton).Checked = false;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseAutotestServerRadioButton).Checked = false;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseZukovServerRadioButton).Checked = false;
                     serverUrlTextView.Text = Server.TEST_SERVER.UrlGet;
                };
            FindViewById<RadioButton>(Resource.Id.debugActivityUseAlphaTestServerRadioButton).CheckedChange += (sender, args) => {
                     if (!args.IsChecked) return;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseReleaseServerRadioButton).Checked = false;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseTestServerRadioButton).Checked = false;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseAutotestServerRadioButton).Checked = false;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseZukovServerRadioButton).Checked = false;
                     serverUrlTextView.Text = Server.ALPHA_TEST_SERVER.UrlGet;
                };
            FindViewById<RadioButton>(Resource.Id.debugActivityUseAutotestServerRadioButton).CheckedChange += (sender, args) => {
                     if (!args.IsChecked) return;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseReleaseServerRadioButton).Checked = false;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseTestServerRadioButton).Checked = false;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseAlphaTestServerRadioButton).Checked = false;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseZukovServerRadioButton).Checked = false;
                     serverUrlTextView.Text = Server.AUTOTEST_SERVER.UrlGet;
                };
            // Same pattern as the other four handlers, writing ZUKOV_SERVER's URL.
            FindViewById<RadioButton>(Resource.Id.debugActivityUseZukovServerRadioButton).CheckedChange += (sender, args) => {
                     if (!args.IsChecked) return;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseReleaseServerRadioButton).Checked = false;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseTestServerRadioButton).Checked = false;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseAlphaTestServerRadioButton).Checked = false;
                     FindViewById<RadioButton>(Resource.Id.debugActivityUseAutotestServerRadioButton).Checked = false;
                     serverUrlTextView.Text = Server.ZUKOV_SERVER.UrlGet;
                };

            // Convert.ToInt32 on the field text throws FormatException for empty or non-numeric
            // text such as "12a" and OverflowException beyond the int range, so the backend call
            // is reached only with a parsable id.
            FindViewById<Button>(Resource.Id.debugActivityChangePersistenceFieldsButton).Click += (sender, args) => {
                     LpBackend.Instance.OnClickedChangePersistenceFieldsOnDebugScreen(
                         serverUrlTextView.Text,
                         Convert.ToInt32(partnerIdInput.Text)
                     );
                };
        }

        /// <summary>
        /// Clears all five buttons; called from OnCreate before handlers exist, so no CheckedChange
        /// handler runs here.
        /// </summary>
        private void UncheckAllRadioButtons() {
            FindViewById<RadioButton>(Resource.Id.debugActivityUseReleaseServerRadioButton).Checked = false;
            FindViewById<RadioButton>(Resource.Id.debugActivityUseTestServerRadioButton).Checked = false;
            FindViewById<RadioButton>(Resource.Id.debugActivityUseAlphaTestServerRadioButton).Checked = false;
            FindViewById<RadioButton>(Resource.Id.debugActivityUseAutotestServerRadioButton).Checked = false;
            FindViewById<RadioButton>(Resource.Id.debugActivityUseZukovServerRadioButton).Checked = false;
        }
    }
}
