/*
 * Info screen that builds its sections from backend state: a push subscription checkbox, change
 * city and change language buttons, HTML texts about the app and the partner, the tech support
 * phone, public id, build version, points recovery and profile editing, plus a development button
 * in debug configurations. Each optional section is shown or hidden once in OnCreate from a
 * backend flag or a named feature key, and its controls only forward taps to LpBackend.Instance.
 * HTML texts go through LoadHtmlWithWorkaroud, which picks a TextView or a WebView by Android API
 * level; both paths color the text with _colorHtml, which OnCreate computes before either is
 * called.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Utils.i18n;
using App=Android.App;

namespace Frontend.Activities {
    [Activity(Theme = "@style/Theme.LP", ScreenOrientation = ScreenOrientation.Portrait)]
    public class InfoScreenActivity : BaseActivity {
        /// <summary>
        /// Theme text color as "#rrggbb" for the HTML font tag; it must be set before any HTML is
        /// rendered.
        /// </summary>
        private string _colorHtml; 

        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);
            SyvoTia.Context = this;
            SetContentView(Resource.Layout.InfoScreen);

            Android.Graphics.Color colorResource = Resources.GetColor(Resource.Color.text_color);
            // Formats red, green and blue as two lowercase hex digits each and drops alpha, e.g.
            // R=51, G=51, B=51 gives "#333333".
            _colorHtml = string.Format("#{0:x2}{1:x2}{2:x2}", colorResource.R, colorResource.G, colorResource.B);

            bool featurePushUnsubscribeActive = LpBackend.Instance.IsFeatureActive("unsubscribe-for-push-button");
            if (featurePushUnsubscribeActive) {
                FindViewById<LinearLayout>(Resource.Id.pushUnsubscribeContainer).Visibility = ViewStates.Visible;
                FindViewById<TextView>(Resource.Id.pushUnsubscribeHeader).Text = I18N.WISH_TO_SUBSCRIBE_TO_PUSH;
                // Checked is set from the backend before the handler is attached, so the initial
                // value sends no subscription change; afterwards each toggle passes the new state.
                var checkBox = FindViewById<CheckBox>(Resource.Id.pushUnsubscribeCheckbox);
                checkBox.Checked = LpBackend.Instance.IsSubscribedToPush;
                checkBox.CheckedChange += (sender, args) => LpBackend.Instance.OnClickedChangePushSubscriptionStatusButtonOnInfoScreen(args.IsChecked);
            }

            bool needToShowChangeCityButton = LpBackend.Instance.NeedToShowChangeCityButton;
            if (needToShowChangeCityButton) {
                FindViewById<Button>(Resource.Id.buttonChangeCity).Visibility = ViewStates.Visible;
                // Only the visible case is handled; when the flag is false, the button keeps
                // whatever visibility the layout gives it.
                FindViewById<Button>(Resource.Id.buttonChangeCity).SetText(I18N.CHANGE_CITY, TextView.BufferType.Normal);
                FindViewById<Button>(Resource.Id.buttonChangeCity).Click += (sender, args) => LpBackend.Instance.OnClickedChangeCityOnInfoScreen();
            }

            bool needToShowChangeLanguageButton = LpBackend.Instance.NeedToShowChangeLanguageButton;
            if (needToShowChangeLanguageButton) {
                FindViewById<Button>(Resource.Id.buttonChangeLanguage).Visibility = ViewStates.Visible;
                FindViewById<Button>(Resource.Id.buttonChangeLanguage).SetText(I18N.CHANGE_LANGUAGE, TextView.BufferType.Normal);
                FindViewById<Button>(Resource.Id.buttonChangeLanguage).Click += (sender, args) => LpBackend.Instance.OnClickedChangeLanguageOnInfoScreen();
            }

            // Null or empty text hides all three views of the section: the title, the WebView and
            // the alternative TextView.
            bool noTextAboutApp = string.IsNullOrEmpty(LpBackend.Instance.TextAboutApp);
            if (noTextAboutApp) {
                FindViewById(Resource.Id.infoScreenTextAboutAppTitle).Visibility = ViewStates.Gone;
                FindViewById<WebView>(Resource.Id.infoScreenTextAboutAppWebView).Visibility = ViewStates.Gone;
                FindViewById<TextView>(Resource.Id.infoScreenTextAboutAppAlternative).Visibility = ViewStates.Gone;
            }
            else {
                FindViewById<TextView>(Resource.Id.infoScreenTextAboutAppTitle).Text = I18N.INFO_SCREEN_ABOUT_APP;
                
                // LoadHtmlWithWorkaroud decides, by API level, which of the two views displays the
                // text.
                LoadHtmlWithWorkaroud(FindViewById<WebView>(Resource.Id.infoScreenTextAboutAppWebView),
                    FindViewById<TextView>(Resource.Id.infoScreenTextAboutAppAlternative),
                    LpBackend.Instance.TextAboutApp
                );
            }

            bool noTextAboutPartner = string.IsNullOrEmpty(LpBackend.Instance.TextAboutPartner);
            if (noTextAboutPartner) {
                FindViewById(Resource.Id.infoScreenTextAboutPartnerTitle).Visibility = ViewStates.Gone;
                FindViewById<WebView>(Resource.Id.infoScreenTextAboutPartnerWebview).Visibility = ViewStates.Gone;
                FindViewById<TextView>(Resource.Id.infoScreenTextAboutPartnerAlternative).Visibility = ViewStates.Gone;
            }
            else {
                FindViewById<TextView>(Resource.Id.infoScreenTextAboutPartnerTitle).Text = I18N.INFO_SCREEN_ABOUT_US;
                LoadHtmlWithWorkaroud(FindViewById<WebView>(Resource.Id.infoScreenTextAboutPartnerWebview),
                    FindViewById<TextView>(Resource.Id.infoScreenTextAboutPartnerAlternative),
                    LpBackend.Instance.TextAboutPartner
                );
            }

            FindViewById<TextView>(Resource.Id.infoScreenTextTechSupportTitle).Text = I18N.INFO_SCREEN_TECHSUPPORT;
            TextView techsupportPhoneTextView = FindViewById<TextView>(Resource.Id.infoScreenTextTechSupport);
            // Assigning PaintFlags sets the flags to UnderlineText alone rather than adding it to
            // the existing ones; a tap goes to MakeCallToTechsupport.
            techsupportPhoneTextView.PaintFlags = PaintFlags.UnderlineText;
            techsupportPhoneTextView.Click += (sender, args) => LpBackend.Instance.MakeCallToTechsupport();
            techsupportPhoneTextView.Text = LpBackend.Instance.TechSupportPhoneToShow;

            FindViewById<TextView>(Resource.Id.infoScreenTextYourIdTitle).Text = I18N.INFO_SCREEN_YOUR_ID;
            FindViewById<TextView>(Resource.Id.infoScreenTextYourId).Text = LpBackend.Instance.PublicId.ToString();

            FindViewById<TextView>(Resource.Id.infoScreenTextVersionTitle).Text = I18N.INFO_SCREEN_VERSION;
            FindViewById<TextView>(Resource.Id.infoScreenTextVersion).Text = LpBackend.Instance.PlatformConfiguration.BuildVersion.ToString();

            // Unlike the buttons above, this section sets visibility in both branches, so it does
            // not depend on the layout default.
            bool pointRecoverFeatureActive = LpBackend.Instance.IsFeatureActive("restore-points-screen");
            if (pointRecoverFeatureActive) {
                FindViewById<TextView>(Resource.Id.infoScreenRecoverPointsTitle).Text = I18N.MOVE_POINTS_FROM_OLD_PHONE_HEADER;
                FindViewById<TextView>(Resource.Id.infoScreenRecoverPointsText).Text = I18N.MOVE_POINTS_FROM_OLD_PHONE;
                FindViewById<Button>(Resource.Id.buttonRecoverPoitns).SetText(I18N.MOVE_POINTS_FROM_OLD_PHONE_BUTTON, TextView.BufferType.Normal);
                FindViewById<Button>(Resource.Id.buttonRecoverPoitns).Click += (sender, args) => LpBackend.Instance.OnClickedRecoverAccountOnInfoScreen();

                FindViewById(Resource.Id.infoScreenRecoverPointsTitle).Visibility = ViewStates.Visible;
                FindViewById(Resource.Id.infoScreenRecoverPointsText).Visibility = ViewStates.Visible;
                FindViewById(Resource.Id.buttonRecoverPoitns).Visibility = ViewStates.Visible;
                FindViewById(Resource.Id.buttonRecoverPoitns).Visibility = ViewStates.Visible;
            }
            else {
                FindViewById(Resource.Id.infoScreenRecoverPointsTitle).Visibility = ViewStates.Gone;
                FindViewById(Resource.Id.infoScreenRecoverPointsText).Visibility = ViewStates.Gone;
                FindViewById(Resource.Id.buttonRecoverPoitns).Visibility = ViewStates.Gone;
                FindViewById(Resource.Id.buttonRecoverPoitns).Visibility = ViewStates.Gone;
            }

            // The profile button gets its text and handler only when the feature is on, and is
            // Gone otherwise.
            bool pisActive = LpBackend.Instance.IsFeatureActive("show-pis-on-info-screen");
            if (pisActive) {
                FindViewById<Button>(Resource.Id.changePersonalInfo).SetText(I18N.EDIT_PROFILE, TextView.BufferType.Normal);
                FindViewById<Button>(Resource.Id.changePersonalInfo).Visibility = ViewStates.Visible;
                FindViewById<Button>(Resource.Id.changePersonalInfo).Click += (sender, args) => LpBackend.Instance.OnClickedChangePersonalInfoOnInfoScreen();
            }
            else {
                FindViewById<Button>(Resource.Id.changePersonalInfo).Visibility = ViewStates.Gone;
            }

            FindViewById<TextView>(Resource.Id.infoScreenTextCopyrightTitle).Text = I18N.INFO_SCREEN_COPYRIGHT;
        
            // The development button is shown only for a debug platform configuration and opens
            // the debug screen through the backend's Frontend.
            if (LpBackend.Instance.PlatformConfiguration.IsDebugConfiguration) {
                var developmentButton = FindViewById<Button>(Resource.Id.infoScreenDevelopmentButton);
                developmentButton.Visibility = ViewStates.Visible;
                developmentButton.Click += (sender, args) => LpBackend.Instance.Frontend.ShowDebugScreen();
            }
        }

        /// <summary>
        /// TextView path: wraps the text in an HTML page with the theme color and renders it
        /// through Html.FromHtml; clearing first makes repeated calls replace rather than
        /// accumulate, and LinkMovementMethod makes links tappable.
        /// </summary>
        private void LoadHtmlToTextView(string text, TextView textView) {
            var htmlCode =
                "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\"\n   \"http://www.w3.org/TR/html4/strict.dtd\">" +
                "<html><head></head><body><font color='" + _colorHtml + "'>" + text + "</font></body></html>";
            textView.Text = "";
            textView.Append(Html.FromHtml(htmlCode));

            textView.LinksClickable = true;
            textView.MovementMethod = LinkMovementMethod.Instance;
        }

        /// <summary>
        /// WebView path: the same HTML wrapper, then a fixed font size of 17, a single-column
        /// layout and no horizontal scroll bar. The page is loaded as UTF-8 text with no base URL,
        /// and the transparent background lets the screen show behind the text.
        /// </summary>
        protected void ShowInWebView(string textToShow, WebView webView) {
            var htmlCode =
                "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\"\n   \"http://www.w3.org/TR/html4/strict.dtd\">" +
                "<html><head></head><body><font color='" + _colorHtml + 
                "'>" + textToShow + "</font></body></html>";
            webView.Settings.DefaultFontSize = 17;
            webView.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.SingleColumn);
            webView.HorizontalScrollBarEnabled = false;
            webView.LoadDataWithBaseURL(null, htmlCode, "text/html", "UTF-8", null);
            webView.SetBackgroundColor(Color.Transparent);
        }

        private void LoadHtmlWithWorkaroud(WebView webView, TextView alternativeView, string text) {
            // Covers API levels 11 through 15 inclusive, e.g. SdkInt 15 uses and shows the
            // TextView, while 10 or 16 use the WebView, whose visibility is left as it is.
            if (((int) Android.OS.Build.VERSION.SdkInt) > 10 && ((int) Android.OS.Build.VERSION.SdkInt) < 16) { // ics supported, use alternative
                webView.Visibility = ViewStates.Gone;
                alternativeView.Visibility = ViewStates.Visible;
                LoadHtmlToTextView(text, alternativeView);
            } else { // use webview
                ShowInWebView(text, webView);
            }
        }
    }
}
