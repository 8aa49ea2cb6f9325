/*
 * Walks the app through its question screens: the info screen, personal info, a form card, moving
 * points from another phone, SMS phone confirmation and promo codes. Start shapes the partner data
 * by the names it is given, while OnMainScreen also skips the first-launch steps and closes the
 * slideshow and the welcome. Tests act on the screen through AppSession and check what reached the
 * server through Client, taking the Partner lock around partner state. AddClient seeds the server
 * with another client before the app reaches the screens that look one up.
 * EnterWrongThenRightSmsCode is shared by the two tests that confirm a phone.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Frontend.Tests
{
    public class FormTests
    {
        // The partner without hints and without what is named (features, "eula", "promo-code"), so
        // each test meets only the questions it is about.
        private static AppSession Start(params string[] without)
        {
            return new AppSession(data =>
            {
                data.Element("partner-info").Element("hints").RemoveNodes();
                // Features are matched by their name attribute against the list. A name that no
                // feature carries, such as eula or promo-code, removes nothing here.
                data.Element("features").Elements().Where(f => without.Contains((string)f.Attribute("name"))).Remove();
                // The predicate ignores the element itself, so it removes either every eula-text
                // element or none, depending only on whether eula was named.
                data.Element("partner-info").Elements("eula-text").Where(e => without.Contains("eula")).Remove();
                // The promo code stays enabled unless promo-code is named, so Start alone keeps
                // that question.
                data.Element("promo-code").SetAttributeValue("enabled", !without.Contains("promo-code"));
            });
        }

        private static AppSession OnMainScreen(params string[] without)
        {
            // The three added names drop the restore question, the terms and the promo code. A
            // caller naming one of them again does no harm, because each name is only tested with
            // Contains.
            var app = Start(without.Concat(new[] { "restore-points-screen", "eula", "promo-code" }).ToArray());
            app.CloseSlideshowAndWelcome();
            return app;
        }

        private static void PassSlideshow(AppSession app)
        {
            // Waits for the pager before picking page 5 and tapping #1. The final wait gives the
            // app a step to move on before the caller reads the screen.
            app.WaitFor("slideshow_activity__pager");
            app.Run("pick slideshow_activity__pager 5");
            app.Run("tap #1");
            app.Run("wait");
        }

        // The phone's client: the first the server registers.
        private static LpServer.Client Client(AppSession app)
        {
            // The lookup runs under the Partner lock, as do the other reads and writes of partner
            // state in these tests.
            lock (app.Server.Partner)
            {
                // Single throws if no client, or more than one, has public id 1001. The clients
                // these tests add use public id 1.
                return app.Server.Partner.Clients.Values.Single(c => c.PublicId == 1001);
            }
        }

        private static void AddClient(AppSession app, LpServer.Client client)
        {
            lock (app.Server.Partner)
            {
                // Dictionary.Add throws if a client with the same Id is already present.
                app.Server.Partner.Clients.Add(client.Id, client);
            }
        }

        // On the enter-phone screen: asks the SMS code for a new number, enters a wrong one, then the right one.
        private static void EnterWrongThenRightSmsCode(AppSession app)
        {
            app.Run("type phone_confirmation_screen__phone_edittext +79001234567");
            app.Run("tap phone_confirmation_screen__get_code_button");
            app.WaitFor("PhoneConfirmationEnterCodeActivity");
            string code = Client(app).SmsCode;
            // The wrong code is the other of 1234 and 4321: if the real code is 1234, 4321 is
            // typed, otherwise 1234, so it never matches.
            app.Run("type phone_confirmation_screen__code_edittext " + (code == "1234" ? "4321" : "1234"));
            app.Run("tap phone_confirmation_screen__continue_button");
            Assert.Contains("Wrong code.", app.WaitFor("Wrong code."));
            // Enter again closes the error and keeps the code screen, where the right code is then
            // typed.
            app.Run("button Enter again");
            app.Run("type phone_confirmation_screen__code_edittext " + code);
            app.Run("tap phone_confirmation_screen__continue_button");
        }

        [Fact]
        public void InfoScreenShowsThePartnerAndChangesTheLanguage()
        {
            using (var app = OnMainScreen("enter-personal-info-at-second-launch"))
            {
                app.Run("tap mainScreenInfoButton");
                Assert.Contains("infoScreenTextYourId TextView \"1001\"", app.Screen);
                Assert.Contains("\"Norvotec Coffee: coffee houses since 2009.\"", app.Screen);
                Assert.Contains("host: would open android.intent.action.DIAL tel:+74950000000", app.Run("tap infoScreenTextTechSupport"));
                // The tap shows the checkbox checked, and the wait gives the app a step to send it
                // before the server's client is read.
                Assert.Contains("pushUnsubscribeCheckbox CheckBox checked", app.Run("tap pushUnsubscribeCheckbox"));
                app.Run("wait");
                Assert.True(Client(app).SubscribedToPush);

                app.Run("tap buttonChangeLanguage");
                Assert.Contains("items: [0 \"English\"] [1 \"Русский\"]", app.WaitFor("Choose your language"));
                // Item 1 of the dialog is the second language, which the server stores as language
                // id 2.
                app.Run("pick dialog 1");
                Assert.Contains("Please restart the app.", app.WaitFor("Please restart the app."));
                app.Run("button OK");
                app.WaitFor("MainScreenActivity");
                // After the restart, the info screen's labels appear in the chosen language.
                Assert.Contains("infoScreenTextYourIdTitle TextView \"Ваш номер\"", app.Run("tap mainScreenInfoButton"));
                Assert.Equal(2, Client(app).LanguageId);
            }
        }

        [Fact]
        public void CityChangeIsSentAndTheAppRestarted()
        {
            using (var app = OnMainScreen("enter-personal-info-at-second-launch"))
            {
                app.Run("tap mainScreenInfoButton");
                app.Run("tap buttonChangeCity");
                Assert.Contains("items: [0 \"Moscow\"] [1 \"Saint Petersburg\"]", app.WaitFor("Choose your city"));
                app.Run("pick dialog 1");
                Assert.Contains("Please restart the app.", app.WaitFor("Please restart the app."));
                // The server already holds the new city, id 2 for dialog item 1, before the
                // restart is confirmed.
                Assert.Equal(2, Client(app).CityId);
                app.Run("button OK");
                // The model was dropped: the restarted app loads the cards again.
                Assert.Contains("mainScreenList ExpandableListView (7 rows)", app.WaitFor("MainScreenActivity"));
                // The server gives the kept client back: the same id, and the city can be changed again.
                app.Run("tap mainScreenInfoButton");
                Assert.Contains("infoScreenTextYourId TextView \"1001\"", app.Screen);
                Assert.Contains("buttonChangeCity Button", app.Screen);
                Assert.Contains("buttonChangeLanguage Button", app.Screen);
            }
        }

        [Fact]
        public void PersonalInfoOfEveryQuestionTypeIsCheckedAndSent()
        {
            // The terms are kept, so the form ends with a toggle that must be set before the form
            // can be sent.
            using (var app = Start("restore-points-screen", "promo-code"))
            {
                PassSlideshow(app);
                Assert.Contains("answerLabel.9 TextView \"Usual visit time\"", app.Screen);
                // The phone field starts with +7 before anything is typed.
                Assert.Contains("answerInput.2 EditText \"+7\"", app.Screen);
                app.Run("type answerInput Anna");
                app.Run("type answerInput.2 +7 900 123-45-67");
                app.Run("type answerInput.3 anna-at-example.com");
                // Tapping the date field opens a picker that starts at 1950-01-01. The typed date
                // is then confirmed with OK, and the time field works the same way.
                Assert.Contains("DatePicker 1950-01-01", app.Run("tap answerInput.4"));
                app.Run("type #1 1990-05-17");
                app.Run("button OK");
                app.Run("type answerInput.5 3");
                app.Run("tap answerInput.6");
                app.Run("type #1 9:05");
                app.Run("button OK");
                app.Run("pick answerSpinner 1");
                app.Run("tap answerToggle");
                app.Run("type answerInput.7 More cakes please");
                // The terms are not agreed yet: nothing happens.
                Assert.Contains("FormActivity", app.Run("tap singleButton"));
                app.Run("tap answerToggle.2");
                // Once the terms are agreed, the bad email is caught: its field gets the red
                // border and the form stays open.
                Assert.Contains("answerInput.3 EditText \"anna-at-example.com\" background editext_red_border", app.Run("tap singleButton"));
                app.Run("type answerInput.3 anna@example.com");
                Assert.Contains("MainScreenActivity", app.Run("tap singleButton"));
                app.WaitFor("Welcome to Norvotec Coffee!");
                var answers = Client(app).Answers;
                // Answers are keyed by question id, and Range(2, 9) takes ids 2 to 10 in id order,
                // which is not the screen order. The date and time come back without leading
                // zeros, as 17.5.1990 and 9:5.
                Assert.Equal("Anna|+7 900 123-45-67|anna@example.com|17.5.1990|2|true|3|9:5|More cakes please",
                    string.Join("|", Enumerable.Range(2, 9).Select(id => answers[id])));

                app.Run("button OK");
                app.Run("tap mainScreenInfoButton");
                app.Run("tap changePersonalInfo");
                // Reopening personal info shows the sent answers filled in, with the spinner
                // showing its item name and the date in the form it was sent.
                Assert.Contains("answerSpinner Spinner \"Cappuccino\"", app.Screen);
                Assert.Contains("answerInput.4 EditText \"17.5.1990\"", app.Screen);
            }
        }

        [Fact]
        public void FormCardAnswersAreSubmittedAndTheResultShown()
        {
            using (var app = OnMainScreen())
            {
                // Tapping exp_ls_exp_img.2 puts the form card's row at position 8 of the list.
                app.Run("tap exp_ls_exp_img.2");
                Assert.Contains("TextHeader TextView \"How was your visit?\"", app.Run("pick mainScreenList 8"));
                app.Run("tap singleButton");
                // Sending with nothing answered is refused with a message, and the form stays
                // open.
                Assert.Contains("Please answer all the questions.", app.Run("wait"));
                app.Run("button OK");
                app.Run("pick answerSpinner 2");
                app.Run("type answerInput The coffee was cold");
                app.Run("tap singleButton");
                Assert.Contains("Thank you for your answers!", app.WaitFor("Thank you"));
                Assert.Contains("MainScreenActivity", app.Run("button OK"));
                XElement answers = Client(app).Forms.Single().Element("form-answers");
                // The answers arrive in question order: spinner position 2 is sent as 3, followed
                // by the typed text.
                Assert.Equal("3|The coffee was cold", string.Join("|", answers.Elements("question").Select(q => q.Value)));
            }
        }

        [Fact]
        public void PointsAreRestoredByThePhoneOrTheEmailOrTechSupportIsOffered()
        {
            using (var app = Start("eula", "promo-code"))
            {
                // The old client holds 300 points, and its answers 3 and 4 hold a phone and an
                // email that restoring can match. Public id 1 keeps it apart from the phone's
                // client 1001.
                var old = new LpServer.Client { Id = "old-phone", PublicId = 1, Points = 300 };
                old.Answers[3] = "+7 900 123-45-67";
                old.Answers[4] = "anna@example.com";
                AddClient(app, old);
                app.WaitFor("Have you used this app on another phone?");
                Assert.Contains("text_cell__edit_text_edit_text EditText \"+7\"", app.Run("button Move points"));
                // An unknown phone is typed first, so the server answers not found.
                app.Run("type text_cell__edit_text_edit_text +79990000000");
                app.Run("tap restore_account_activity__ok_button");
                Assert.Contains("This phone number was not found.", app.WaitFor("not found"));
                // After not remember, the same OK button dials tech support instead of sending.
                app.Run("tap restore_account_activity__not_remember_button");
                Assert.Contains("host: would open android.intent.action.DIAL", app.Run("tap restore_account_activity__ok_button"));
                app.Run("back");
                app.Run("type text_cell__edit_text_edit_text anna");
                // The device refuses anna as an email and marks the field with the red border,
                // without asking the server.
                Assert.Contains("background editext_red_border", app.Run("tap restore_account_activity__ok_button"));
                app.Run("type text_cell__edit_text_edit_text anna@example.com");
                app.Run("tap restore_account_activity__ok_button");
                Assert.Contains("300 points have been moved from your old phone.", app.WaitFor("moved"));
                app.Run("button OK");
                // The new client had 100 points, so moving 300 makes 400.
                Assert.Contains("mainScreenPoints TextView \"400\"", app.WaitFor("\"400\""));
                // The welcome waiting since the first sync comes on the main screen, not on the restore screen under it.
                Assert.Contains("MainScreenActivity", app.WaitFor("Welcome to Norvotec Coffee!"));
                Assert.Contains("Welcome to Norvotec Coffee!", app.Screen);
                // Moving sets the old client's points to zero.
                Assert.Equal(0, old.Points);
            }
        }

        [Fact]
        public void PhoneIsConfirmedByTheSmsCodeAndAWrongCodeRefused()
        {
            using (var app = OnMainScreen("enter-personal-info-at-second-launch"))
            {
                lock (app.Server.Partner)
                {
                    app.Server.Partner.Data.Element("phone-confirmation").SetAttributeValue("required", true);
                }
                // Confirmation is switched on in the server data under the lock, then the app is
                // killed and launched so that the next start asks for it.
                app.Kill();
                app.Launch();
                // The get-code button starts disabled while the phone field is empty.
                Assert.Contains("phone_confirmation_screen__get_code_button Button \"GET CODE\" (disabled)", app.WaitFor("PhoneConfirmationEnterPhoneActivity"));
                EnterWrongThenRightSmsCode(app);
                app.WaitFor("MainScreenActivity");
                // The toast is looked for in the transcript because the current screen may no
                // longer show it.
                Assert.Contains("toast: Thank you, your phone is confirmed.", app.Transcript.ToString());
                Assert.True(Client(app).PhoneConfirmed);
                // The phone is stored without spaces, exactly as it was typed.
                Assert.Equal("+79001234567", Client(app).Phone);
            }
        }

        [Fact]
        public void PromoCodeIsCheckedByTheServer()
        {
            using (var app = Start("restore-points-screen", "eula"))
            {
                // The friend's invite code expires 3600000 later than Partner.Now, in its units,
                // so it is still valid when entered. Public id 1 keeps the friend apart from the
                // phone's client.
                var friend = new LpServer.Client { Id = "friend", PublicId = 1, InviteCode = 123456, InviteExpiration = LpServer.Partner.Now + 3600000 };
                AddClient(app, friend);
                app.WaitFor("Do you have a promo code?");
                Assert.Contains("message_input EditText", app.Run("button Enter your promo code"));
                // 654321 is not the friend's invite code, so the server refuses it.
                app.Run("type message_input 654321");
                app.Run("button OK");
                // The first sync's welcome message may come between the promo code's dialogs.
                var welcome = ("Welcome to Norvotec Coffee!", "OK");
                // WaitFor gets the welcome text and its button along with the text it waits for.
                app.WaitFor("There is no such promo code.", welcome);
                app.Run("button Try again");
                app.WaitFor("message_input", welcome);
                app.Run("type message_input 123456");
                // Where the phone must be confirmed, the result's OK opens the confirmation, whose messages still come.
                lock (app.Server.Partner)
                {
                    app.Server.Partner.Data.Element("phone-confirmation").SetAttributeValue("required", true);
                }
                app.Run("button OK");
                Assert.Contains("You got 50 points.", app.WaitFor("You got", welcome));
                // The code pays 50 points to each side: the phone's client goes from 100 to 150,
                // and the friend gets 50.
                Assert.Equal(150, Client(app).Points);
                Assert.Equal(50, friend.Points);
                Assert.Contains("PhoneConfirmationEnterPhoneActivity", app.Run("button OK"));
                // The welcome may already have been closed during the promo dialogs. It is waited
                // for and closed here only if the transcript lacks it.
                if (!app.Transcript.ToString().Contains(welcome.Item1))
                {
                    app.WaitFor(welcome.Item1);
                    app.Run("button OK");
                }
                EnterWrongThenRightSmsCode(app);
                // The personal info form follows the confirmation because its features are kept,
                // and it can be sent once the terms toggle is set.
                app.WaitFor("FormActivity");
                app.Run("tap answerToggle.2");
                app.Run("tap singleButton");
                app.WaitFor("MainScreenActivity");
                // The slideshow and the confirmation screens are gone from under the main screen.
                Assert.Contains("host: app closed", app.Run("back"));
            }
        }
    }
}
