/*
 * Exercises the invite-a-friend and follow-group cards, and the social sign-in helpers, against
 * the session's in-process server. OnMainScreen shapes the partner data and can add one feature or
 * one card. Open finds a card's row by its preview text and taps it, and Posts copies the server's
 * social posts under a lock. Tests compare what the app shows with what the server recorded: the
 * posts and follows made through the networks, and the reports the app syncs back to the LP
 * server.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BackendLibrary.SocialNetworks.Odnoklassniki;
using BackendLibrary.SocialNetworks.Twitter;
using Xunit;

namespace Frontend.Tests
{
    public class SocialTests
    {
        // The partner without the first launch questions and hints, with the given cards and features
        // added, so the first launch ends on the main screen; the welcome message is closed.
        private static AppSession OnMainScreen(string feature = null, string card = null)
        {
            var app = new AppSession(data =>
            {
                data.Element("partner-info").Element("eula-text").Remove();
                // RemoveAll drops the attributes of the hints element as well as its children.
                data.Element("partner-info").Element("hints").RemoveAll();
                data.Element("features").Elements().Where(f => ((string)f.Attribute("name")).StartsWith("enter-personal-info")
                                                              || (string)f.Attribute("name") == "restore-points-screen").Remove();
                data.Element("promo-code").SetAttributeValue("enabled", false);
                // XContainer.Add ignores null, so when no feature or card is given nothing is
                // added.
                data.Element("features").Add(feature == null ? null : new XElement("feature", new XAttribute("name", feature)));
                // The card string is parsed as XML, so it must be a single well-formed element.
                data.Element("cards").Add(card == null ? null : XElement.Parse(card));
            });
            app.CloseSlideshowAndWelcome();
            return app;
        }

        // Taps the card row with this text, opening the child sections when it is not in sight.
        private static string Open(AppSession app, string card)
        {
            // The quoted text is looked for on screen, and when it is absent the two section
            // images are tapped to expand the child sections.
            if (!app.Screen.Contains("\"" + card + "\""))
            {
                app.Run("tap org_info_image.3");
                app.Run("tap org_info_image.4");
            }
            // The group captures the preview_top_text id, with whatever suffix follows it, from
            // the row whose text equals the escaped card name.
            Match row = Regex.Match(app.Screen, @"(preview_top_text\S*) TextView """ + Regex.Escape(card) + @"""");
            // On failure, the whole screen text becomes the assert message.
            Assert.True(row.Success, app.Screen);
            return app.Run("tap " + row.Groups[1].Value);
        }

        private static string[] Posts(AppSession app)
        {
            lock (app.Server.Social)
            {
                // ToArray copies the list inside the lock, so the caller gets a snapshot.
                return app.Server.Social.Posts.ToArray();
            }
        }

        [Fact]
        public void InviteFriendSignsInToEachNetworkPostsTheEditedTextAndShowsTheServersPromoCode()
        {
            using (var app = OnMainScreen())
            {
                Assert.Contains("InviteFriendActivity ==", Open(app, "Invite a friend"));
                // The first tap on each network goes through sign-in before the post dialog
                // appears.
                app.Run("tap inviteFriendVkontakteButton");
                // Each network has its own default text, and this one is edited before posting.
                Assert.Contains("share_message_text EditText \"I drink coffee at Norvotec, join me!\"", app.WaitFor("share_message_text"));
                app.Run("type share_message_text Meet me at Norvotec");
                app.Run("button Post");
                app.Run("tap inviteFriendTwitterButton");
                Assert.Contains("share_message_text EditText \"Coffee at Norvotec #coffee\"", app.WaitFor("share_message_text"));
                app.Run("button Post");
                app.Run("tap inviteFriendFacebookButton");
                app.WaitFor("share_message_text");
                app.Run("button Post");
                app.Run("tap inviteFriendOdnoklassnikiButton");
                app.WaitFor("share_message_text");
                app.Run("button Post");
                // Signed in already: the post dialog comes at once.
                app.Run("tap inviteFriendVkontakteButton");
                app.Run("type share_message_text ");
                app.Run("button Post");
                // Each post is the text, a space and the invite link, so the emptied text leaves
                // two spaces after vk:.
                Assert.Equal(new[]
                {
                    "vk: Meet me at Norvotec http://example.com/invite", "tw: Coffee at Norvotec #coffee http://example.com/invite",
                    "fb: I drink coffee at Norvotec, join me! http://example.com/invite", "ok: I drink coffee at Norvotec, join me! http://example.com/invite",
                    "vk:  http://example.com/invite"
                }, Posts(app));

                LpServer.Client client = app.Server.Partner.Clients.Values.Single();
                // The server gave the client an invite code, which the QR screen shows as its
                // promo code.
                Assert.NotEqual(0, client.InviteCode);
                app.Run("tap inviteFriendQrCodeButton");
                Assert.Contains("validationScreenMainText TextView \"PROMO CODE " + client.InviteCode + "\"", app.Screen);
                Assert.Contains("qrImageView ImageView (image)", app.Screen);

                // The next sync tells the LP server what was posted.
                app.Kill();
                app.Launch();
                app.Run("wait");
                // The synced reports carry the text without the link. They name this network odk,
                // where the post list above says ok.
                Assert.Equal(new[] { "vk Meet me at Norvotec", "tw Coffee at Norvotec #coffee", "fb I drink coffee at Norvotec, join me!",
                    "odk I drink coffee at Norvotec, join me!", "vk " }, client.SocialPosts.Select(p => (string)p.Attribute("network") + " " + p.Value));
            }
        }

        [Fact]
        public void SignInGoesOnOnlyWithACodeOrVerifierOfItsOwn()
        {
            // ContainsCode accepts the redirect only when it has a code parameter and refuses one
            // that carries an error.
            Assert.True(OdnoklassnikiAuth.ContainsCode("http://127.0.0.1/ok/blank.html?code=c1"));
            Assert.False(OdnoklassnikiAuth.ContainsCode("http://127.0.0.1/ok/blank.html?error=access_denied&error_code=1"));
            // A page that carries a token but no verifier, passed with a null second argument,
            // yields no access token.
            Assert.False(TwitterAuth.GetAccessToken("<head><title>Authorize app</title></head><body>oauth_token=t1</body>", null));
        }

        [Fact]
        public void IxteNixInviteShowsTheQrCodeAndSharesThroughTheInstalledApp()
        {
            // The variable lists the apps installed on the simulated device. It is process-wide,
            // so the finally block clears it for the other tests.
            Environment.SetEnvironmentVariable("DEVICE_INSTALLED_APPS", "com.vkontakte.android");
            try
            {
                using (var app = OnMainScreen("ixtenix-invite-friend"))
                {
                    Assert.Contains("ixteNixDescriptionText TextView \"Invite a friend\"", Open(app, "Invite a friend"));
                    app.Run("tap singleButton");
                    Assert.Contains("inviteFriendQrImage ImageView (image)", app.Screen);
                    // This invite shows the QR image inline, so the separate QR button is absent.
                    Assert.DoesNotContain("inviteFriendQrCodeButton", app.Screen);
                    // The VK app is installed, so sharing goes to it through a SEND intent and
                    // nothing reaches the post server.
                    Assert.Contains("host: would open android.intent.action.SEND in com.vkontakte.android text/plain"
                                    + " android.intent.extra.TEXT=I drink coffee at Norvotec, join me! http://example.com/invite",
                        app.Run("tap inviteFriendVkontakteButton"));
                    // Facebook has no app here: its sign-in page comes instead.
                    app.Run("tap inviteFriendFacebookButton");
                    app.WaitFor("share_message_text");
                    app.Run("button Post");
                    // Only the Facebook post reaches the server.
                    Assert.Equal(new[] { "fb: I drink coffee at Norvotec, join me! http://example.com/invite" }, Posts(app));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("DEVICE_INSTALLED_APPS", null);
            }
        }

        [Fact]
        public void FollowingAGroupShowsTheCardsMessageOnlyWhenTheNetworkSaysSoAndTheReviewPageReachesTheApp()
        {
            // A card asking to like page 11111 whose link leads to page 67890 instead.
            using (var app = OnMainScreen(card: "<card type=\"follow-group-facebook\" id=\"31\" version=\"1\" section-id=\"4\" priority=\"8\"><previewtext>Like our bakery</previewtext>"
                                               + "<group-id>11111</group-id><full-link>fb/pages/67890</full-link><success-message>Thanks, bakery fan!</success-message></card>"))
            {
                Open(app, "Join us on VK");
                // The VK card opens its group page in the web view, under the session's Url.
                Assert.Contains("webView WebView url \"" + app.Url + "vk/club12345\" \"VK group 12345\"", app.WaitFor("VK group"));
                Assert.Contains("toast: Thanks for joining!", app.Run("tap CloseButton"));

                Open(app, "Like our bakery");
                app.WaitFor("Facebook page 67890");
                // The bakery card asks for page 11111, but its link opened 67890, so closing gives
                // no thanks.
                Assert.DoesNotContain("toast:", app.Run("tap CloseButton"));
                Open(app, "Like us on Facebook");
                app.WaitFor("Facebook page 67890");
                // This card's page matches, so leaving it with back shows the thanks.
                Assert.Contains("toast: Thanks for the like!", app.Run("back"));
                lock (app.Server.Social)
                {
                    // The server recorded exactly these two follows, in this order.
                    Assert.Equal(new[] { "vk/12345", "fb/67890" }, app.Server.Social.Follows);
                }

                Open(app, "Review us on TripAdvisor");
                Assert.Contains("\"Write a review: place 1744\"", app.WaitFor("Write a review"));
                app.Run("wait");
                lock (app.Server.Partner)
                {
                    // Logs are searched for a blackbox entry holding the page-loaded action and
                    // card 28. The cast gives null for a log without blackbox, and ?? turns that
                    // into an empty string.
                    Assert.Contains(app.Server.Partner.Logs, l => ((string)l.Element("blackbox") ?? "").Contains("ACTION :: TRIPADVISOR_PAGE_LOADED\nCARD_ID :: 28"));
                }
            }
        }
    }
}
