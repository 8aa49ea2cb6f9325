/*
 * Shows a frameless dialog with a WebView that runs one social-network action chosen by an
 * ActionType: logging in to post an invite, liking a group page, collecting a review page's
 * markup, or just showing a URL. A NewInstance overload packs the action and its data into the
 * fragment's arguments. OnCreate reads them back, OnCreateView builds a MyWebViewClient for the
 * action, and OnStart loads the first page. Each finished page goes through
 * MyWebViewClient.OnPageFinished, which either reads a token or code from the URL or injects
 * script that hands the page markup to a JavaScript interface object. The like actions set a flag
 * on the client, and OnDismiss reads it to ask the backend whether the user joined the group.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.Logger;
using BackendLibrary.SocialNetworks;
using BackendLibrary.SocialNetworks.Odnoklassniki;
using static BackendLibrary.SocialNetworks.SocialAccount;
using BackendLibrary.SocialNetworks.Twitter;
using BackendLibrary.SocialNetworks.Facebook;
using BackendLibrary.SocialNetworks.Vkontakte;
using Java.Lang;

namespace Frontend.Fragments
{
    /// <summary>
    /// Dialog fragment that hosts the WebView. The action and its data live in Arguments, so they
    /// survive re-creation of the fragment.
    /// </summary>
    public class WebViewDialogFragment : Android.Support.V4.App.DialogFragment
    {
        /// <summary>
        /// Selects which page loads first and how each finished page is handled. ActionFinished
        /// loads nothing and leaves the fragment without a web view client.
        /// </summary>
        public enum ActionType
        {
            VkPost,
            FbPost,
            TwPost,
            OkPost,
            TripAdvPost,
            FbLike,
            VkLike,
            ShowUrl,
            ActionFinished
        }
        private ActionType _actionType;
        private string _url;
        private string _message;
        private string _groupId;
        /// <summary>
        /// Zero when the chosen NewInstance overload stored no CARD_ID, because Bundle.GetInt
        /// returns 0 for a missing key.
        /// </summary>
        private int _cardId;
        private WebView _webView;

        /// <summary>
        /// Null for ActionFinished; OnDismiss checks for that.
        /// </summary>
        private MyWebViewClient _webViewClient;
        /// <summary>
        /// Created in OnStart for the Twitter flow, just before its authorize URI is generated.
        /// </summary>
        TwitterAuth twitterAuth;

        /// <summary>
        /// Invite-card form that stores only the action and the card id. The URL, message and group
        /// id read back as null in OnCreate, so the post text and link come from the card itself in
        /// OnCreateView.
        /// </summary>
        public static WebViewDialogFragment NewInstance(ActionType type, InviteFriendCard card)
        {
            var dialogFragment = new WebViewDialogFragment();
            var arguments = new Bundle();
            arguments.PutInt("DIALOG_ID_BUTTON", (int)type);
            arguments.PutInt("CARD_ID", card.Id);
            dialogFragment.Arguments = arguments;
            return dialogFragment;
        }

        /// <summary>
        /// URL-and-message form. The group id is stored as an empty string and CARD_ID is left out,
        /// so _cardId becomes 0.
        /// </summary>
        public static WebViewDialogFragment NewInstance(ActionType type, string url, string message)
        {
            var dialogFragment = new WebViewDialogFragment();
            var arguments = new Bundle();
            arguments.PutInt("DIALOG_ID_BUTTON", (int)type);
            arguments.PutString("SOCIAL_POST_URL", url);
            arguments.PutString("SOCIAL_POST_MESSAGE", message);
            arguments.PutString("SOCIAL_POST_GROUP_ID", "");
            dialogFragment.Arguments = arguments;
            return dialogFragment;
        }

        /// <summary>
        /// Form with a URL and a card id but no message; the message and group id read back as null
        /// in OnCreate.
        /// </summary>
        public static WebViewDialogFragment NewInstance(ActionType type, string url, int cardID)
        {
            var dialogFragment = new WebViewDialogFragment();
            var arguments = new Bundle();
            arguments.PutInt("DIALOG_ID_BUTTON", (int)type);
            arguments.PutString("SOCIAL_POST_URL", url);
            arguments.PutInt("CARD_ID", cardID);
            dialogFragment.Arguments = arguments;
            return dialogFragment;
        }

        /// <summary>
        /// Full form. The group id and message are kept for the join check that OnDismiss runs
        /// after a like action.
        /// </summary>
        public static WebViewDialogFragment NewInstance(ActionType type, string url,string message, string groupId, int cardId)
        {
            var dialogFragment = new WebViewDialogFragment();
            var arguments = new Bundle();
            arguments.PutInt("DIALOG_ID_BUTTON", (int) type);
            arguments.PutString("SOCIAL_POST_URL", url);
            arguments.PutString("SOCIAL_POST_MESSAGE", message);
            arguments.PutString("SOCIAL_POST_GROUP_ID", groupId);
            arguments.PutInt("CARD_ID", cardId);
            dialogFragment.Arguments = arguments;
            return dialogFragment;
        }

        /// <summary>
        /// Reads back the values the NewInstance overloads stored, so the keys here must match
        /// theirs.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Sets a frameless dialog on a theme without a title bar, so the layout fills the
            // window.
            SetStyle((int)DialogFragmentStyle.NoFrame, Android.Resource.Style.ThemeBlackNoTitleBar);
            _actionType = (ActionType)Arguments.GetInt("DIALOG_ID_BUTTON");
            _url = Arguments.GetString("SOCIAL_POST_URL");
            _message = Arguments.GetString("SOCIAL_POST_MESSAGE");
            _groupId = Arguments.GetString("SOCIAL_POST_GROUP_ID");
            _cardId = Arguments.GetInt("CARD_ID");
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without a parent, because the dialog supplies the window.
            var view = inflater.Inflate(Resource.Layout.Web_view_dialog_fragment, null);

            var closeButton = view.FindViewById<ImageView>(Resource.Id.CloseButton);
            var progressBar = view.FindViewById<ProgressBar>(Resource.Id.ProgressBar1);
            closeButton.Click += (sender, args) => { Dismiss(); };
            _webView = view.FindViewById<WebView>(Resource.Id.webView);

            var webSettings = _webView.Settings;
            // JavaScript stays on by default; OnStart turns it off only for FbPost.
            webSettings.JavaScriptEnabled = true;
            // Fetched once for all branches, but only the four post actions use it, each casting
            // it to InviteFriendCard. The other actions take the message and URL from the
            // arguments.
            var card = LpBackend.Instance.GetCard(_cardId);
            switch (_actionType)
            {
                case ActionType.VkPost:
                    _webViewClient = new MyWebViewClient(_actionType, ((InviteFriendCard) card).WallText, ((InviteFriendCard) card).LpLink, view, Dialog, _cardId);
                    break;
                case ActionType.FbPost:
                    _webViewClient = new MyWebViewClient(_actionType, ((InviteFriendCard) card).WallText, ((InviteFriendCard) card).LpLink, view, Dialog, _cardId);
                    break;
                case ActionType.TwPost:
                    // Twitter gets its own wall text, while the other networks share WallText.
                    _webViewClient = new MyWebViewClient(_actionType, ((InviteFriendCard) card).WallTextTwitter, ((InviteFriendCard) card).LpLink, view, Dialog, _cardId);
                    break;
                case ActionType.OkPost:
                    _webViewClient = new MyWebViewClient(_actionType, ((InviteFriendCard) card).WallText, ((InviteFriendCard) card).LpLink, view, Dialog, _cardId);
                    break;
                case ActionType.TripAdvPost:
                    _webViewClient = new MyWebViewClient(_actionType, _message, _url, view, Dialog, _cardId);
                    break;
                case ActionType.FbLike:
                    _webViewClient = new MyWebViewClient(_actionType, _message, _url, view, Dialog, _cardId);
                    break;
                case ActionType.VkLike:
                    _webViewClient = new MyWebViewClient(_actionType, _message, _url, view, Dialog, _cardId);
                    break;
                case ActionType.ShowUrl:
                    _webViewClient = new MyWebViewClient(_actionType, _message, _url, view, Dialog, _cardId);
                    break;
                // No client is made here, so SetWebViewClient below receives null.
                case ActionType.ActionFinished:
                    break;
            };

            _webView.SetWebViewClient(_webViewClient);
            // A transparent window background means only the inflated layout is drawn.
            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            return view;
        }

        /// <summary>
        /// Loads the first page for the action. OnStart runs again each time the fragment becomes
        /// visible, so the early return keeps a page that is already loaded from being restarted.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            if (!string.IsNullOrEmpty(_webView.Url))
            {
                return;
            }
            // Null when the card is not an InviteFriendCard; only the TwPost branch uses it.
            var card = LpBackend.Instance.GetCard(_cardId) as InviteFriendCard;
            switch (_actionType)
            {
                case ActionType.VkPost:
                    _webView.LoadUrl(VkontakteAuth.AuthorizeUri());
                    break;
                case ActionType.FbPost:
                    _webView.Settings.JavaScriptEnabled = false;
                    // Removes the substring offline_access,publish_stream, from the authorize URI
                    // before loading it.
                    _webView.LoadUrl(FacebookAuth.AuthorizeUri().Replace("offline_access,publish_stream,", ""));
                    break;
                case ActionType.TwPost:
                    // Registered under HTMLOUT before any page loads, because the script that
                    // Auth_navigatedTw injects calls window.HTMLOUT.println on each finished page.
                    _webView.AddJavascriptInterface(new TwitterJavaScriptInterface(card,Dialog,View), "HTMLOUT");
                    twitterAuth = new TwitterAuth();
                    var url = twitterAuth.GenerateAuthorizeUri();
                    // With no authorize URI there is nothing to load, so the error is logged and
                    // the dialog closed.
                    if (null == url)
                    {
                        LpLogger.LOG_E("Twitter Authorise Uri is null");
                        Dialog.Dismiss();
                        break;
                    }
                    _webView.LoadUrl(url);
                    break;
                case ActionType.OkPost:
                    _webView.Settings.JavaScriptEnabled = true;
                    _webView.LoadUrl(OdnoklassnikiAuth.AuthorizeUri);
                    break;
                case ActionType.TripAdvPost:
                    var reviewCard = LpBackend.Instance.GetCard(_cardId) as AddReviewTripadvisorCard;
                    // Uses the same HTMLOUT name as the Twitter flow; OnTripAdvisorPageLoaded
                    // pushes each page's markup to it.
                    _webView.AddJavascriptInterface(new TripAdvisorJavaScriptInterface(reviewCard), "HTMLOUT");
                    _webView.LoadUrl(_url);
                    break;
                case ActionType.FbLike:
                    // With a stored Facebook login, the target page loads at once and the like
                    // flag is set. Otherwise the login page loads first, and Auth_navigatedFbLike
                    // continues once a token is found.
                    if (LpBackend.Instance.IsLoggedIn(SocialNetworkType.Facebook))
                        _webViewClient.OnRecievedAccessTokenLikeFb(_webView);
                    else
                        _webView.LoadUrl(FacebookAuth.AuthorizeUri().Replace("offline_access,publish_stream,", ""));
                    break;
                case ActionType.VkLike:
                    // Follows the same two paths as FbLike, but for Vkontakte.
                    if (LpBackend.Instance.IsLoggedIn(SocialNetworkType.Vkontakte))
                        _webViewClient.OnRecievedAccessTokenLikeVk(_webView);
                    else
                        _webView.LoadUrl(VkontakteAuth.AuthorizeUri());
                    break;
                case ActionType.ShowUrl:
                    _webView.LoadUrl(_url);
                    _webView.Settings.BuiltInZoomControls = true;
                    _webView.Settings.JavaScriptEnabled = true;
                    _webView.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.NarrowColumns);
                    break;
                // Only reached by an integer that is not an ActionType member, since every member
                // has its own case.
                default:
                    throw new ArgumentOutOfRangeException();
                case ActionType.ActionFinished:
                    break;
            }
        }

        /// <summary>
        /// When the dialog closes, at most one join check runs: the Facebook flag is tested first,
        /// and the Vkontakte flag only when that is false. A flag is set only once the like page
        /// was loaded, so dismissing during login runs no check.
        /// </summary>
        public override void OnDismiss(IDialogInterface p0)
        {
            base.OnDismiss(p0);
            // ActionFinished dialogs have no client.
            if (_webViewClient == null)
            {
                return;
            }
            if (_webViewClient.FlagCheckFacebookLike)
            {
                FacebookLike.CheckUserJoinedFacebook(_groupId, _message, _cardId, LpBackend.Instance.FacebookAccount, true);
            }
            else if (_webViewClient.FlagCheckVkontakteLike)
            {
                VkontakteLike.CheckUserJoinedVkontakte(_groupId, _message,_cardId, LpBackend.Instance.VkontakteAccount, true);
            }
        }

        /// <summary>
        /// Drives each action after a page finishes. It reads tokens or codes from the loaded URL
        /// and reveals the page when the user still has to log in. For the like actions, it loads
        /// the target URL once and records that it did.
        /// </summary>
        public class MyWebViewClient : WebViewClient
        {
            private ActionType _actionType;
            private string _message;
            private string _url;
            private View _view;
            private Dialog _dialog;
            private int _cardId;
            /// <summary>
            /// Set by OnRecievedAccessTokenLikeFb and never cleared, so the like page loads at most
            /// once per client; the Vkontakte flag below follows the same rule.
            /// </summary>
            private bool _flagCheckFacebookLike;
            private bool _flagCheckVkontakteLike;
            private bool _flagCheckTripAdvisorPost;

            public MyWebViewClient(ActionType actionType, string message, string url, View view, Dialog dialog, int cardID)
            {
                _actionType = actionType;
                _message = message;
                _url = url;
                _view = view;
                _dialog = dialog;
                _cardId = cardID;
            }

            /// <summary>
            /// Flushes cookies, then dispatches on the action.
            /// </summary>
            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // Writes the WebView's cookies from memory to persistent storage after each page.
                CookieSyncManager.Instance.Sync();
                // A page whose title is exactly 403 Forbidden closes the dialog, and no action
                // handling runs.
                if (view.Title == "403 Forbidden")
                {
                    _dialog.Dismiss();
                    return;
                }
                switch (_actionType)
                {
                    case ActionType.VkPost:
                        Auth_navigatedVk(view.Url);
                        break;
                    case ActionType.FbPost:
                        Auth_navigatedFb(view.Url, view);
                        break;
                    case ActionType.TwPost:
                        _view.FindViewById<ProgressBar>(Resource.Id.ProgressBar1).Visibility = ViewStates.Gone;
                        Auth_navigatedTw(view);
                        break;
                    case ActionType.OkPost:
                        Auth_navigatedOk(view);
                        break;
                    case ActionType.TripAdvPost:
                        OnTripAdvisorPageLoaded(view);
                        _view.FindViewById<ProgressBar>(Resource.Id.ProgressBar1).Visibility = ViewStates.Gone;
                        break;
                    case ActionType.FbLike:
                        Auth_navigatedFbLike(view);
                        break;
                    case ActionType.VkLike:
                        Auth_navigatedVkLike(view);
                        break;
                    case ActionType.ShowUrl:
                        _view.FindViewById<ProgressBar>(Resource.Id.ProgressBar1).Visibility = ViewStates.Gone;
                        break;
                    case ActionType.ActionFinished:
                    default:
                        break;
                }
            }

            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                if (url == "http://google.com")
                {
                    return false;
                }
                if (url.Contains("m.odnoklassniki"))
                {
                    return true;
                }
                return base.ShouldOverrideUrlLoading(view, url);
            }

            /// <summary>
            /// Runs on each finished page in the VkLike flow, passing the URL to GetAccessToken.
            /// Once the user is logged in, the target page is loaded. When that target page itself
            /// finishes, the flag makes this method return without loading it again.
            /// </summary>
            private void Auth_navigatedVkLike(WebView webView)
            {
                _view.FindViewById<ProgressBar>(Resource.Id.ProgressBar1).Visibility = ViewStates.Gone;

                VkontakteAuth.GetAccessToken(webView.Url);
                if (LpBackend.Instance.IsLoggedIn(SocialNetworkType.Vkontakte))
                {
                    if (_flagCheckVkontakteLike)
                        return;
                    OnRecievedAccessTokenLikeVk(webView);
                }
            }

            /// <summary>
            /// Loads the page to like and sets the flag that makes OnDismiss check whether the user
            /// joined. OnStart also calls this directly when a login already exists.
            /// </summary>
            public void OnRecievedAccessTokenLikeVk(WebView webView)
            {
                webView.LoadUrl(_url);
                _flagCheckVkontakteLike = true;
            }

            /// <summary>
            /// If logged in, the dialog closes and the backend continues the invite for this card.
            /// If not, the page is shown and the spinner hidden so the user can finish the login
            /// form.
            /// </summary>
            private void Auth_navigatedVk(string url)
            {
                VkontakteAuth.GetAccessToken(url);
                if (LpBackend.Instance.IsLoggedIn(SocialNetworkType.Vkontakte))
                {
                    _dialog.Dismiss();
                    LpBackend.Instance.OnClickedSocialNetworkButtonOnInviteFriendScreen(SocialNetworkType.Vkontakte,_cardId);
                }
                else
                {
                    _view.Visibility = ViewStates.Visible;
                    _view.FindViewById<ProgressBar>(Resource.Id.ProgressBar1).Visibility = ViewStates.Gone;
                }
            }

            /// <summary>
            /// Facebook counterpart of Auth_navigatedVkLike, with the same flag rule.
            /// </summary>
            private void Auth_navigatedFbLike(WebView webView)
            {
                _view.FindViewById<ProgressBar>(Resource.Id.ProgressBar1).Visibility = ViewStates.Gone;

                FacebookAuth.GetAccessToken(webView.Url);
                if (LpBackend.Instance.IsLoggedIn(SocialNetworkType.Facebook))
                {
                    if (_flagCheckFacebookLike)
                        return;
                    OnRecievedAccessTokenLikeFb(webView);
                }
            }

            public void OnRecievedAccessTokenLikeFb(WebView webView)
            {
                webView.LoadUrl(_url);
                _flagCheckFacebookLike = true;
            }

            /// <summary>
            /// Works like Auth_navigatedVk, but once logged in it also clears the WebView cache,
            /// including disk files.
            /// </summary>
            private void Auth_navigatedFb(string url, WebView webView)
            {
                FacebookAuth.GetAccessToken(url);

                if (LpBackend.Instance.IsLoggedIn(SocialNetworkType.Facebook))
                {
                    _dialog.Dismiss();
                    webView.ClearCache(true);
                    LpBackend.Instance.OnClickedSocialNetworkButtonOnInviteFriendScreen(SocialNetworkType.Facebook,_cardId);
                }
                else
                {
                    _view.Visibility = ViewStates.Visible;
                    _view.FindViewById<ProgressBar>(Resource.Id.ProgressBar1).Visibility = ViewStates.Gone;
                }
            }

            /// <summary>
            /// Odnoklassniki returns a code rather than a token. When the URL carries one, the
            /// dialog closes and the code is handed over together with the invite card. While
            /// OdnoklassnikiAuth.GetCodeOK is true, other pages stay hidden.
            /// </summary>
            private void Auth_navigatedOk(WebView webView)
            {
                var url = webView.Url;
                var card = LpBackend.Instance.GetCard(_cardId) as InviteFriendCard;

                if (OdnoklassnikiAuth.ContainsCode(url) )
                {
                    _dialog.Dismiss();
                    OdnoklassnikiAuth.GetCode(url, card);
                }
                else
                {
                    if (OdnoklassnikiAuth.GetCodeOK)
                    {
                        return;
                    }
                    _view.Visibility = ViewStates.Visible;
                    _view.FindViewById<ProgressBar>(Resource.Id.ProgressBar1).Visibility = ViewStates.Gone;
                }
            }

            /// <summary>
            /// Skips pages whose URL contains access_token. For every other page, the injected
            /// script wraps the markup of the html element in a head tag and passes it to
            /// TwitterJavaScriptInterface.Println.
            /// </summary>
            private void Auth_navigatedTw(WebView webView)
            {
                if (webView.Url.Contains("access_token")) return;
                webView.LoadUrl("javascript:window.HTMLOUT.println('<head>'+document.getElementsByTagName('html')[0].innerHTML+'</head>');");
            }

            /// <summary>
            /// Runs for every finished page in the TripAdvPost flow, sending its markup to
            /// TripAdvisorJavaScriptInterface.
            /// </summary>
            public void OnTripAdvisorPageLoaded(WebView webView)
            {
                webView.LoadUrl("javascript:window.HTMLOUT.println('<head>'+document.getElementsByTagName('html')[0].innerHTML+'</head>');");
            }

            /// <summary>
            /// Read by OnDismiss.
            /// </summary>
            public bool FlagCheckFacebookLike
            {
                get { return _flagCheckFacebookLike; }
            }

            public bool FlagCheckVkontakteLike
            {
                get { return _flagCheckVkontakteLike; }
            }

            public bool FlagCheckTripAdvisorPost
            {
                get { return _flagCheckTripAdvisorPost; }
                set { _flagCheckTripAdvisorPost = value; }
            }
        }
    }

    /// <summary>
    /// Receives page markup from the injected script in the TripAdvPost flow and passes it to the
    /// backend together with the card id.
    /// </summary>
    public class TripAdvisorJavaScriptInterface : Java.Lang.Object, Android.Util.IPrinter
    {
        private AddReviewTripadvisorCard _card;

        public TripAdvisorJavaScriptInterface(AddReviewTripadvisorCard card)
        {
            _card = card;
        }

        public void Println(string html)
        {
            LpBackend.Instance.OnHtmlLoadedOnAddReviewTripadvisorScreen(html,_card.Id);
        }
    }
/// <summary>
/// Receives page markup in the Twitter flow and lets TwitterAuth try to extract an access token
/// from it, using the invite card.
/// </summary>
public class TwitterJavaScriptInterface : Java.Lang.Object, IPrinter
{
    public string Html;
    private string _message;
    private string _url;
    private Dialog _dialog;
    private View _view;
    private InviteFriendCard _card;
    public TwitterJavaScriptInterface(InviteFriendCard card, Dialog dialog, View view)
    {

        _card = card;
        _dialog = dialog;
        _view = view;
    }
    public void Println(string html)
    {
        // Empty markup is ignored, and the view stays as it is.
        if (string.IsNullOrEmpty(html)) 
                return;
        // True closes the dialog. False reveals the page and hides the spinner so the user can
        // keep going through Twitter's pages.
        var tryToGetAccessToken = TwitterAuth.GetAccessToken(html, _card);
        if (tryToGetAccessToken)
        {
            _dialog.Dismiss();
        }
        else
        {
            // The page's script calls this on a thread of its own; views change on the main thread.
            _view.Post(() =>
            {
                _view.Visibility = ViewStates.Visible;
                _view.FindViewById<ProgressBar>(Resource.Id.ProgressBar1).Visibility = ViewStates.Gone;
            });
        }
    }
}
}
