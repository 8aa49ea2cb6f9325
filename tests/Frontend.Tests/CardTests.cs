using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.Utils;
using StbImageSharp;
using Xunit;
using ZXing;

namespace Frontend.Tests
{
    public class CardTests
    {
        // The partner without the first launch questions and with only the present screen's points
        // hint, so the first launch ends on the main screen; the welcome message is closed. addMessages adds to the partner's messages.
        private static AppSession OnMainScreen(Action<XElement> addMessages = null)
        {
            // The changes edit only the copy this session serves. addMessages runs on the messages
            // element before anything is removed, so a test's extra messages are served with the
            // rest of the data. The promo code is turned off as well, so the sync reports it
            // disabled.
            var app = new AppSession(data =>
            {
                addMessages?.Invoke(data.Element("messages"));
                XElement info = data.Element("partner-info");
                info.Element("eula-text").Remove();
                info.Element("hints").Elements().Where(h => (string)h.Attribute("type") != "present-screen-points").Remove();
                data.Element("features").Elements().Where(f => (string)f.Attribute("name") == "restore-points-screen").Remove();
                data.Element("promo-code").SetAttributeValue("enabled", false);
            });
            app.CloseSlideshowAndWelcome();
            return app;
        }

        private static LpServer.Client TheClient(AppSession app)
        {
            return app.Server.Partner.Clients.Values.Single();
        }

        [Fact]
        public void PresentIsGivenForEnoughPointsWithItsCode()
        {
            using (var app = OnMainScreen())
            {
                // Row 4 of the main list, then row 6 of the list it opens, reach the beans present
                // priced at 500 points.
                app.Run("pick mainScreenList 4");
                app.Run("pick mainScreenList 6");
                Assert.Contains("\"Coffee beans 250 g\"", app.Screen);
                Assert.Contains("HintFragmentPresentPointsTextViewPresentPrice TextView \"500\"", app.Screen);
                app.Run("tap HintFragmentPresentPointsImageViewSemiCoveringBackground");
                Assert.Contains("Get this present for 500 points?", app.Run("tap navigationRightButton"));
                app.Run("button Continue");
                // The app shows the validation code before the server has judged it; the refusal
                // only arrives with the sync that follows closing the screen.
                Assert.Contains("validation_screen_qrcode ImageView (image)", app.Screen);
                app.Run("tap navigationLeftButton");
                app.Run("button OK");
                Assert.Contains("Not enough points.", app.Run("wait"));
                app.Run("button OK");
                Assert.Equal(100, TheClient(app).Points);

                app.Run("pick mainScreenList 4");
                app.Run("pick mainScreenList 5");
                // Row 5 of the same list is the cookie, which the client can afford.
                Assert.Contains("Get this present? Show the code to the cashier.", app.Run("tap navigationRightButton"));
                app.Run("button Continue");
                Assert.Contains("validation_screen_digital_validation_code TextView \"4711\"", app.Screen);
                Assert.Contains("validation_screen_qrcode ImageView (image)", app.Screen);
                Assert.Contains("Did the cashier enter the code?", app.Run("tap navigationLeftButton"));
                app.Run("button OK");
                // Once the sync has applied the validation, 100 − 50 = 50 points remain. Card 10
                // is hidden because its data either lacks move-to-hidden-after-use or sets it
                // true.
                app.Run("wait");
                Assert.Contains("mainScreenPoints TextView \"50\"", app.Screen);
                Assert.Equal(50, TheClient(app).Points);
                Assert.Contains(10, TheClient(app).HiddenCards);
            }
        }

        [Fact]
        public void PayWithPointsOfferAndPayBySmsCardsAct()
        {
            using (var app = OnMainScreen())
            {
                // Row 3 is the pay-with-points offer. The keypad builds 30 digit by digit before
                // the confirmation names the sum.
                app.Run("pick mainScreenList 3");
                app.Run("tap singleButton");
                app.Run("tap keypad_3");
                app.Run("tap keypad_0");
                Assert.Contains("Pay with points: 30", app.Run("tap singleButton"));
                app.Run("button Continue");
                Assert.Contains("ValidationScreenActivity", app.Screen);
                app.Run("tap navigationLeftButton");
                // The message comes from the partner messages added for this action type once the
                // server accepts it, and 100 − 30 leaves 70 points. Its Go and Call buttons are
                // checked in turn below.
                Assert.Contains("See what else your points can pay for.", app.Run("wait"));
                Assert.Equal(70, TheClient(app).Points);
                Assert.Contains("mainScreenPoints TextView \"70\"", app.Screen);
                Assert.Contains("url \"http://example.com/menu\"", app.Run("button Go"));
                Assert.Contains("host: would open android.intent.action.DIAL tel:+74950000000", app.Run("button Call"));
                app.Run("back");

                app.Run("pick mainScreenList 5");
                app.Run("pick mainScreenList 6");
                // Row 6 under row 5 dials a different number from the one the message's Call
                // button used.
                Assert.Contains("tel:+74950000001", app.Run("tap navigationRightButton"));
                app.Run("back");
                app.Run("pick mainScreenList 9");
                app.Run("tap singleButton");
                // 5 lies below the donation range, so the app shows the range message instead of
                // opening SMS. Typing 100 then opens SMS with the keyword and the sum as its body.
                app.Run("type message_input 5");
                Assert.Contains("message \"Send an SMS to donate from 10 to 500 rubles.\"", app.Run("button Donate"));
                app.Run("button OK");
                app.Run("tap singleButton");
                app.Run("type message_input 100");
                Assert.Contains("host: would open android.intent.action.VIEW sms:7715 sms_body=SHELTER 100", app.Run("button Donate"));
            }
        }

        [Fact]
        public void BonusCardSumGivesPointsAndDiscountCardShowsItsNumber()
        {
            using (var app = OnMainScreen())
            {
                app.Run("pick mainScreenList 2");
                // The discount card shows its number under the QR code and records no validation,
                // since its screen closes straight back to the main screen.
                Assert.Contains("validaton_screen_under_qr_main_text TextView \"0001-2345\"", app.Screen);
                Assert.Contains("validation_screen_qrcode ImageView (image)", app.Screen);
                Assert.Contains("MainScreenActivity", app.Run("tap navigationLeftButton"));

                app.Run("pick mainScreenList 1");
                // The bonus sum keypad has no decimal key, so only whole sums can be entered.
                Assert.DoesNotContain("keypad_dot", app.Screen);
                Assert.Contains("SumInputActivity", app.Run("tap singleButton"));
                // Backspace removes the 7, so the keys 4, 5, 7, backspace, 0 give 450.
                foreach (string key in new[] { "4", "5", "7", "backspace", "0" })
                {
                    app.Run("tap keypad_" + key);
                }
                Assert.Contains("text_sum TextView \"450\"", app.Screen);
                app.Run("tap singleButton");
                Assert.Contains("validaton_screen_under_qr_main_text TextView \"450\"", app.Screen);
                Assert.Contains("validation_screen_qrcode ImageView (image)", app.Screen);
                app.Run("tap navigationLeftButton");
                app.Run("wait");
                Assert.Equal(122, TheClient(app).Points);
                Assert.Contains("success_text_your_points_text_value TextView \"22\"", app.Screen);
            }
        }

        [Fact]
        public void MessagesAfterTheFeedbackFormComeOnTheMainScreenItRestartsAndExpiredOnesAreDropped()
        {
            using (var app = OnMainScreen(messages =>
            {
                // Both messages fire on bonus-card-validation. The test expects the one expiring
                // at timestamp 1000 to be dropped and the one with 0 to be shown.
                foreach (var (text, expiration) in new[] { ("This offer has ended.", 1000), ("Thanks for coming by.", 0) })
                {
                    messages.Add(new XElement("message", new XAttribute("on", "bonus-card-validation"), new XAttribute("type", "text-only"),
                        new XAttribute("expiration-timestamp", expiration), new XElement("text", text)));
                }
            }))
            {
                app.Run("pick mainScreenList 1");
                app.Run("tap keypad_1");
                app.Run("tap singleButton");
                app.Run("tap navigationLeftButton");
                // WaitFor is needed because the success screen appears only after the app's worker
                // finishes.
                app.WaitFor("success_screen_ok_button");
                Assert.Contains("How was your visit?", app.Run("tap success_screen_ok_button"));
                // Not now restarts the main screen; the next message comes on the new one, past the expired one.
                app.Run("button Not now");
                Assert.Contains("MainScreenActivity", app.WaitFor("Thanks for coming by."));
                Assert.Contains("Thanks for coming by.", app.Screen);
            }
        }

        [Fact]
        public void ServerAndApplicationMessagesButtonsAct()
        {
            using (var app = OnMainScreen())
            {
                app.Run("pick mainScreenList 1");
                app.Run("tap keypad_1");
                app.Run("tap keypad_0");
                app.Run("tap keypad_0");
                app.Run("tap singleButton");
                app.Run("tap navigationLeftButton");
                app.Run("wait");
                // Entering 100 on the bonus card gives 5 points, shown on the success screen
                // before the feedback form opens.
                Assert.Contains("winpoints_message_text1 TextView \"5 points\"", app.Screen);
                Assert.Contains("How was your visit?", app.Run("tap success_screen_ok_button"));
                // A rating of 2 makes the form ask what was wrong and keeps Rate disabled until
                // some text is typed.
                Assert.Contains("[Rate (disabled)] [Not now]", app.Run("type message_rate 2"));
                Assert.Contains("hint \"What did you not like?\"", app.Screen);
                Assert.Contains("[Rate] [Not now]", app.Run("type message_input Too cold"));
                // After Rate the form closes and no dialog remains on the screen.
                Assert.DoesNotContain("dialog", app.Run("button Rate"));

                app.Run("pick mainScreenList 4");
                app.Run("pick mainScreenList 5");
                app.Run("tap navigationRightButton");
                app.Run("button Continue");
                app.Run("tap navigationLeftButton");
                app.Run("button OK");
                Assert.Contains("Enjoyed your present?", app.Run("wait"));
                Assert.Contains("Do you like the app?", app.Run("button Close"));
                Assert.Contains("check_box CheckBox checked", app.Run("tap check_box"));
                Assert.Contains("host: would open android.intent.action.VIEW market://details?id=com.syvetor.partner.norvotec", app.Run("button Rate the app"));
            }
        }

        [Fact]
        public void ACardOpenedFromAMessageOnAnotherCardsScreenIsShown()
        {
            using (var app = OnMainScreen())
            {
                app.Run("pick mainScreenList 4");
                Assert.Contains("Coupon_String_Title TextView \"Cookie\"", app.Run("pick mainScreenList 5"));
                // Adds the messages a present validation would bring without validating anything,
                // so no points or cards change.
                lock (app.Server.Partner)
                {
                    app.Server.Partner.AddMessages(TheClient(app), "present-validation");
                }
                // The push makes the app sync, which brings the server's message about the beans.
                app.Run("push News");
                // A News dialog from the push may come first and is closed with OK while waiting.
                app.WaitFor("Enjoyed your present?", ("News", "OK"));
                // More on the beans message opens the beans card, although the cookie's screen is
                // the one open.
                app.Run("button More");
                Assert.Contains("Coupon_String_Title TextView \"Coffee beans 250 g\"", app.WaitFor("\"Coffee beans 250 g\""));
            }
        }

        [Fact]
        public void ValidationQrCodeDecodesToTheEncryptedCode()
        {
            // Engine keeps these fields in a private static field, so the test reaches it through
            // reflection.
            FieldInfo fields = typeof(Engine).GetField("_persistenceFields", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                // Both ids set here reappear in the decrypted text below, next to the arguments
                // given to the generator.
                fields.SetValue(null, new PersistenceFields { PartnerId = 1744 });
                Engine.Model = new Model { PublicId = 1001 };
                string code = OldQRCodeGenerator.GenerateBonusCardQrcodeString(1, 450, 2, new ValidationInformation(7, 1500, 3), 1700000000000);
                byte[] png = SyvoTia.ConvertBitMatrixToByteArray(OldQRCodeGenerator.GenerateQrCodeBits(code));

                // StbImageSharp decodes the PNG to RGBA bytes, the layout that RGBLuminanceSource
                // is told to expect.
                ImageResult image = ImageResult.FromMemory(png, ColorComponents.RedGreenBlueAlpha);
                var pixels = new RGBLuminanceSource(image.Data, image.Width, image.Height, RGBLuminanceSource.BitmapFormat.RGBA32);
                string decoded = new BarcodeReaderGeneric().Decode(pixels).Text;
                Assert.Equal(code, decoded);
                // Reading the image back must give the very string that was generated, and
                // decrypting it must give the plain dotted fields.
                Assert.Equal("QrCoDe.3.1.1744.3.1001.1.7.450.0.2.1700000000000.1500", QRCodeEncrypter.Decrypt(decoded));
            }
            finally
            {
                // The static fields and the model are reset even when an assertion fails, so later
                // tests do not see this partner id or public id.
                fields.SetValue(null, null);
                Engine.Model = new Model();
            }
        }
    }
}
