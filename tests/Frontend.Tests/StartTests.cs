/*
 * Drives the app through an AppSession to check the start flow: the splash questions, the
 * slideshow, the optional personal info form, the main screen's hints and card rows, and restarts.
 * Each test opens its own session. NoPersonalInfo is passed as an edit of the partner data
 * wherever the form would otherwise come between the slideshow and the main screen. The helpers
 * chain: PassFirstLaunch leaves the slideshow, and CloseHintsAndWelcome then expects two hints
 * followed by the welcome message. Open and BackToMainScreen pair up, so each card check starts
 * and ends on a main screen with no dialog. The last test calls the engine directly and puts the
 * shared Engine.Model back afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Questions;
using Xunit;

namespace Frontend.Tests
{
    public class StartTests
    {
        // The partner without the EULA and the personal info features: the first launch ends on the main screen.
        private static void NoPersonalInfo(XElement data)
        {
            // Both removals are needed: an unaccepted EULA alone asks for the form, as the first
            // and last tests show, and the enter-personal-info features ask for it at other
            // points.
            data.Descendants("eula-text").Remove();
            // The prefix match drops every variant at once, such as the at-first-launch,
            // at-second-launch and after-validation features used in the last test.
            data.Descendants("feature").Where(f => ((string)f.Attribute("name")).StartsWith("enter-personal-info")).Remove();
        }

        // Answers the promo code and restore questions and leaves the slideshow from its last page.
        private static string PassFirstLaunch(AppSession app)
        {
            app.WaitFor("Do you have a promo code?");
            app.Run("button No promo code");
            app.WaitFor("move your points here");
            app.Run("button Cancel");
            // Page 5 is the last of the six pages ("page 0 of 6" in the first test), and only
            // there does the Next button show; tap #1 then leaves the slideshow.
            app.Run("pick slideshow_activity__pager 5");
            // Returns the screen dump that follows the slideshow, which is the main screen with
            // its first hint, or the form when the partner keeps its EULA.
            return app.Run("tap #1");
        }

        // The first launch up to the main screen with its hints and the welcome message closed.
        private static void ReachMainScreen(AppSession app)
        {
            PassFirstLaunch(app);
            CloseHintsAndWelcome(app);
        }

        private static void CloseHintsAndWelcome(AppSession app)
        {
            // Each WaitFor lets its hint appear before HintButtonNextText is tapped; the welcome
            // message comes only after both hints, as the hints test checks.
            app.WaitFor("\"Your card\"");
            app.Run("tap HintButtonNextText");
            app.WaitFor("\"Presents\"");
            app.Run("tap HintButtonNextText");
            app.WaitFor("Welcome to Norvotec Coffee!");
            app.Run("button OK");
        }

        private static bool IsMainScreen(string screen)
        {
            // Dialog lines in the dump start with "dialog", so the newline prefix keeps a main
            // screen under an open message from counting.
            return screen.Contains("== Frontend.Activities.MainScreenActivity ==") && !screen.Contains("\ndialog");
        }

        // Taps the card row with this text, opening the child sections when it is not in sight.
        private static string Open(AppSession app, string card)
        {
            // Sections 2, 3 and 4 must be expanded before their rows appear. Each tap on a section
            // image toggles it (the main screen test taps section 2 twice), so the taps are made
            // only when the card's quoted text is absent.
            if (!app.Screen.Contains("\"" + card + "\""))
            {
                app.Run("tap org_info_image.2");
                app.Run("tap org_info_image.3");
                app.Run("tap org_info_image.4");
            }
            // Captures the row's view id from the dump; for example the line preview_top_text.4
            // TextView "Cookie" gives preview_top_text.4. The card text is escaped so that it
            // matches literally.
            var row = Regex.Match(app.Screen, @"(preview_top_text\S*) TextView """ + Regex.Escape(card) + @"""");
            Assert.True(row.Success, card + " is not on the main screen");
            return app.Run("tap " + row.Groups[1].Value);
        }

        private static void BackToMainScreen(AppSession app)
        {
            // Up to three Backs undo the nested screens a card may open, and the loop stops as
            // soon as the main screen is clear; the assert reports the dump when three were not
            // enough.
            for (int i = 0; i < 3 && !IsMainScreen(app.Screen); i++)
            {
                app.Run("back");
            }
            Assert.True(IsMainScreen(app.Screen), app.Screen);
        }

        [Fact]
        public void FirstLaunchLoadsAsksOnTheSplashAndEndsOnThePersonalInfoFormTheEulaNeeds()
        {
            using (var app = new AppSession())
            {
                // Right after launch only the progress bar is shown. "progress 100" marks the load
                // as done, and by then exactly one client is registered on the server.
                Assert.Contains("StartActivity ==\n  progress_bar ProgressBar", app.Screen);
                app.WaitFor("progress 100");
                Assert.Contains("Do you have a promo code?", app.Screen);
                Assert.Single(app.Server.Partner.Clients);

                // The restore question was queued first; the code entry still comes on the splash.
                Assert.Contains("move your points here", app.Run("button Enter your promo code"));
                Assert.Contains("Did a friend invite you? Enter the code.", app.Run("button Cancel"));
                Assert.Contains("Wrong code.", app.Run("button OK"));
                // Cancelling the wrong-code message ends both questions and opens the slideshow on
                // page 0, where Next is not yet shown.
                Assert.Contains("SlideshowActivity ==\n  slideshow_activity__pager ViewPager page 0 of 6", app.Run("button Cancel"));
                Assert.DoesNotContain("Next", app.Screen);
                Assert.Contains("Button \"Next\"", app.Run("pick slideshow_activity__pager 5"));

                // The partner's EULA is not accepted yet, so its personal info form comes first.
                app.Run("tap #1");
                Assert.Contains("FormActivity", app.Screen);
                Assert.Contains("Tell us about yourself and get a present.", app.Screen);
                Assert.Contains("I agree that my answers are kept by Norvotec Coffee.", app.Screen);

                // The form sent, the slideshow under it is gone: Back on the main screen leaves the app.
                app.Run("tap answerToggle.2");
                // answerToggle.2 is ticked before singleButton sends the form; the hints and the
                // welcome then follow, as on a launch without the form.
                app.Run("tap singleButton");
                CloseHintsAndWelcome(app);
                Assert.Contains("host: app closed", app.Run("back"));
            }
        }

        [Fact]
        public void LaterLaunchLoadsTheCachedModelAndClientAndSyncs()
        {
            using (var app = new AppSession(NoPersonalInfo))
            {
                ReachMainScreen(app);
                // The wait lets the first sync finish, so the client is registered and the model
                // is cached before the kill.
                app.Run("wait");
                LpServer.Client client = app.Server.Partner.Clients.Values.Single();
                app.Kill();
                // The client is changed on the server while the app is down; the main screen then
                // shows 170 instead of 100 only if the launch synced with the server.
                client.Points = 170;

                app.Launch();
                app.WaitFor("MainScreenActivity");
                Assert.Contains("mainScreenPoints TextView \"170\"", app.Screen);
                // The hints were seen on the first launch; no new client was registered.
                Assert.True(IsMainScreen(app.Screen), app.Screen);
                Assert.Same(client, app.Server.Partner.Clients.Values.Single());
            }
        }

        [Fact]
        public void MainScreenShowsSectionsCardsAndPointsAndEachCardKindOpensItsScreen()
        {
            using (var app = new AppSession(NoPersonalInfo))
            {
                ReachMainScreen(app);
                Assert.Contains("mainScreenPoints TextView \"100\"", app.Screen);
                // Bonus card sits in the section shown without a tap. Cookie, priced 50, needs
                // section 2 expanded, and the second tap collapses it again so that Open starts
                // from the collapsed state.
                Assert.Contains("preview_image ImageView (image)\n      preview_top_text TextView \"Bonus card\"", app.Screen);
                app.Run("tap org_info_image.2");
                Assert.Contains("preview_top_text.4 TextView \"Cookie\"\n      preview_bottom_text TextView \"50\"", app.Screen);
                app.Run("tap org_info_image.2");

                // Maps each card's text to a fragment of the screen it opens; the web rows only
                // check that a WebView with a url came up.
                var cards = new Dictionary<string, string>
                {
                    { "Bonus card", "SumInputActivity" },
                    { "Discount card 10%", "\"0001-2345\"" },
                    { "Pay with points", "Coupon_String_Title TextView \"Pay with points\"" },
                    { "Cookie", "Coupon_String_Title TextView \"Cookie\"" },
                    { "Breakfast till 11", "Button \"Book a table\"" },
                    { "Invite a friend", "InviteFriendActivity" },
                    { "Rate our service", "How was your visit?" },
                    { "Help the shelter", "Button \"Donate\"" },
                    { "Our coffee houses", "marker 0: \"Norvotec on Tverskaya\"" },
                    { "Call us", "MultiBrandListActivity" },
                    { "Our brands", "multiBrandListTitle TextView \"Our brands\"" },
                    { "Wi-Fi", "validation_screen_qrcode ImageView (image)" },
                    { "Review us on TripAdvisor", "webView WebView url" },
                    { "Join us on VK", "webView WebView url" },
                    { "Like us on Facebook", "webView WebView url" },
                };
                // Each pass returns to a clear main screen, so the next Open can find its row.
                foreach (var card in cards)
                {
                    Assert.Contains(card.Value, Open(app, card.Key));
                    BackToMainScreen(app);
                }
            }
        }

        [Fact]
        public void HintsComeOnceOverMainPresentAndSumScreensAndNextMovesOn()
        {
            using (var app = new AppSession(NoPersonalInfo))
            {
                PassFirstLaunch(app);
                Assert.Contains("HintTextViewText TextView \"Your card\"", app.WaitFor("\"Your card\""));
                app.Run("tap HintButtonNextText");
                Assert.Contains("HintTextViewText TextView \"Presents\"", app.WaitFor("\"Presents\""));
                app.Run("tap HintButtonNextText");
                // The welcome message waited for the hints.
                Assert.Contains("Welcome to Norvotec Coffee!", app.WaitFor("Welcome to Norvotec Coffee!"));
                app.Run("button OK");

                // The first opening of a present shows the points hint over its screen, with the
                // price and number fields still visible under it.
                Open(app, "Coffee beans 250 g");
                app.WaitFor("HintFragmentPresentPointsImageViewSemiCoveringBackground");
                Assert.Contains("HintTextViewText TextView \"Points\"", app.Screen);
                Assert.Contains("PresentPrice TextView \"500\"", app.Screen);
                Assert.Contains("PresentNumberOnce TextView \"100\"", app.Screen);
                // Tapping the hint's background closes it without leaving a dialog.
                Assert.DoesNotContain("\ndialog", app.Run("tap HintFragmentPresentPointsImageViewSemiCoveringBackground"));
                BackToMainScreen(app);
                Open(app, "Cookie");
                Assert.Contains("\"How to get it\"", app.WaitFor("\"How to get it\""));
                Assert.DoesNotContain("\ndialog", app.Run("tap HintFragmentViewGroupHeader"));
                BackToMainScreen(app);
                Open(app, "Bonus card");
                Assert.Contains("\"Your sum\"", app.WaitFor("\"Your sum\""));
                Assert.DoesNotContain("\ndialog", app.Run("tap HintFragmentViewGroupHeader"));
                BackToMainScreen(app);

                // Seen hints stay away; leaving a present's validation screen brings the last one.
                Assert.DoesNotContain("\ndialog", Open(app, "Cookie"));
                // The right navigation button and Continue validate the present; the left button
                // and OK then leave its screen.
                app.Run("tap navigationRightButton");
                app.Run("button Continue");
                app.Run("tap navigationLeftButton");
                app.Run("button OK");
                // The messages of the validation's sync (the server's, then rate the app) may come before the hint; it follows them.
                Assert.Contains("HintTextViewText TextView \"Don't forget\"",
                    app.WaitFor("\"Don't forget\"", ("Enjoyed your present?", "Close"), ("Do you like the app?", "Later")));
                Assert.DoesNotContain("Don't forget", app.Run("tap HintButtonNextText"));
            }
        }

        [Fact]
        public void BackAndExitCloseTheAppAndRestartLoadsItAgain()
        {
            using (var app = new AppSession(NoPersonalInfo))
            {
                ReachMainScreen(app);
                // The clear-cache button drops the stored data, so after OK the start screen and
                // the first launch questions come again.
                app.Run("start DebugActivity");
                Assert.Contains("Please restart the app.", app.Run("tap debugActivityClearCacheButton"));
                Assert.Contains("StartActivity", app.Run("button OK"));
                app.WaitFor("Do you have a promo code?");
                app.Run("button No promo code");
                app.WaitFor("move your points here");
                Assert.Contains("SlideshowActivity", app.Run("button Cancel"));
                // Back on the slideshow closes the app here.
                Assert.Contains("host: app closed", app.Run("back"));

                // After a kill the launch finds the cached data and goes straight to the main
                // screen; Single shows that the cache clear did not register a second client.
                app.Kill();
                app.Launch();
                Assert.Contains("MainScreenActivity", app.WaitFor("MainScreenActivity"));
                BackToMainScreen(app);
                Assert.Contains("host: app closed", app.Run("back"));
                Assert.Single(app.Server.Partner.Clients);
            }
        }

        [Fact]
        public void PersonalInfoIsAskedForByEulaThenFeaturesUnlessEnteredOrWaitingToBeSent()
        {
            // The null-conditional calls pass whatever configuration an earlier test left, or
            // null, so EngineUtils can run without a session.
            LpBackend.Initialize(LpBackend.Instance?.PlatformConfiguration, LpBackend.Instance?.Frontend);
            // Engine.Model is static and shared, so the original is saved here and restored in
            // finally for the other tests.
            Model model = Engine.Model;
            try
            {
                // One unanswered edit-text question, together with EULA text, is the model the
                // checks below vary.
                var question = new Question { Id = 1, Type = QuestionType.EditText };
                Engine.Model = new Model { PartnerInfo = new PartnerInfo { EulaText = "terms", Questions = new List<Question> { question } } };
                Engine.Model.Features.Add("enter-personal-info-at-second-launch");
                // The EULA is present but not yet checked, so the form is needed whatever the
                // features say.
                Assert.True(EngineUtils.NeedToEnterPersonalInfo());
                Engine.Model.IsEulaChecked = true;
                // The second launch feature waits for a launch after the first in history.
                Assert.False(EngineUtils.NeedToEnterPersonalInfo());
                Engine.Model.Features.Add("enter-personal-info-at-first-launch");
                Assert.True(EngineUtils.NeedToEnterPersonalInfo());
                // Answers that are still waiting to be sent count as entered, so the form is not
                // asked for again.
                Engine.Model.HasUnsentPersonalInfo = true;
                Assert.False(EngineUtils.NeedToEnterPersonalInfo());
                Engine.Model.HasUnsentPersonalInfo = false;
                // An entered answer also ends the need; it is cleared again before the
                // after-validation case.
                question.EnteredAnswer = EnteredAnswer.ValueOf("Anna", QuestionType.EditText, 1);
                Assert.False(EngineUtils.NeedToEnterPersonalInfo());
                question.EnteredAnswer = null;
                Engine.Model.Features.Clear();
                Engine.Model.Features.Add("enter-personal-info-after-validation");
                // The after-validation feature holds off until the bonus card has been validated.
                Assert.False(EngineUtils.NeedToEnterPersonalInfo());
                Engine.Model.UserValidatedBonusCard = true;
                Assert.True(EngineUtils.NeedToEnterPersonalInfo());
            }
            finally
            {
                Engine.Model = model;
            }
        }
    }
}
