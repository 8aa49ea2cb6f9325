/*
 * Drives the app through scripted sessions to check ordering for delivery, the outlet map and the
 * multi-brand lists, each test starting from OnMainScreen. Every step goes through AppSession.Run
 * or WaitFor, whose returned or current screen text is matched by substring. What the app sent is
 * then read back from the in-process server's partner state and from files under the session's
 * home.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Frontend.Tests
{
    public class DeliveryTests
    {
        // The partner without first launch questions, hints and promo code, so the first launch ends
        // on the main screen; the welcome message is closed.
        private static AppSession OnMainScreen()
        {
            // The lambda edits the partner data before the session starts. The restore question
            // disappears because its feature element is removed, matched by its name attribute,
            // and every other feature stays.
            var app = new AppSession(data =>
            {
                data.Element("partner-info").Element("eula-text").Remove();
                data.Element("partner-info").Element("hints").RemoveNodes();
                data.Element("features").Elements().Where(f => (string)f.Attribute("name") == "restore-points-screen").Remove();
                data.Element("promo-code").SetAttributeValue("enabled", false);
            });
            app.CloseSlideshowAndWelcome();
            return app;
        }

        private static bool Stored(AppSession app, string name)
        {
            // Searches the session home recursively for the file name, so a cached picture counts
            // wherever the app stored it. The result is true as soon as one match is found.
            return Directory.EnumerateFiles(app.Home, name, SearchOption.AllDirectories).Any();
        }

        [Fact]
        public void CartIsOrderedForDeliveryAndAnOrderUnderTheMinimumIsRefused()
        {
            using (var app = OnMainScreen())
            {
                // Tapping the menu button shows the menu, where Coffee is among the categories.
                Assert.Contains("TextView \"Coffee\"", app.Run("tap mainScreenMenuButton"));
                app.Run("pick menuGridView 0");
                Assert.Contains("priceTextView.2 TextView \"220 RUB\"", app.Screen);
                app.Run("pick menuCategoryGridView 0");
                // The wait lets the category's items come in before their titles are read.
                app.Run("wait");
                Assert.Contains("deliveryItemTitle TextView \"Espresso\"", app.Screen);
                app.Run("tap deliveryItemAddToCart");
                // Adding puts 1 in the cart and the two increases make 3, so the decrease below
                // must leave 2.
                app.Run("tap deliveryItemIncrease");
                app.Run("tap deliveryItemIncrease");
                Assert.Contains("cartBarText TextView \"In cart: 2\"", app.Run("tap deliveryItemDecrease"));
                // Back shows the screen behind, whose counter holds the same 2 items.
                Assert.Contains("orderCounter TextView \"2\"", app.Run("back"));
                app.Run("pick menuCategoryGridView 1");
                app.Run("tap deliveryItemAddToCart");
                // One item from the second category brings the cart to 3.
                Assert.Contains("cartBarText TextView \"In cart: 3\"", app.Run("back"));
                app.Run("tap cartBar");
                Assert.Contains("cartItemCount TextView \"x2\"", app.Screen);
                Assert.Contains("cartItemCount.2 TextView \"x1\"", app.Screen);
                app.Run("tap singleButton");
                Assert.Contains("Where shall we bring it?", app.Run("button Delivery"));
                app.Run("type answerInput Bob");
                app.Run("type answerInput.2 +79001234567");
                app.Run("type answerInput.3 Tverskaya 7");
                app.Run("tap answerToggle");
                Assert.Contains("Espresso x 2\\nCappuccino x 1", app.Run("tap singleButton"));
                app.Run("button OK");
                // WaitFor is used because acceptance comes only after the server has answered, and
                // the total covers both cart lines.
                Assert.Contains("Order 1 is accepted: 670 RUB.", app.WaitFor("Order 1"));
                Assert.Contains("MainScreenActivity", app.Run("button OK"));
                // Single on both levels fails the test if the server holds more than one client or
                // more than one order.
                XElement order = app.Server.Partner.Clients.Values.Single().Orders.Single();
                // Items come back as id:count pairs in cart order: 201 twice and 202 once,
                // matching the summary shown before sending.
                Assert.Equal(new[] { "201:2", "202:1" }, order.Descendants("menu-item").Select(i => i.Attribute("id").Value + ":" + i.Attribute("count").Value));
                Assert.Contains("Tverskaya 7", order.Element("delivery-form-answers").Value);
                // The category picture and the big item picture are looked for on disk, showing
                // they were downloaded and stored during the order.
                Assert.True(Stored(app, "lpImage_2_menu-category_1") && Stored(app, "lpImage_2_menu-item-big_201"));

                app.Run("tap mainScreenMenuButton");
                // The cart bar is gone, so the accepted order emptied the cart.
                Assert.DoesNotContain("cartBar", app.Screen);
                app.Run("pick menuGridView 1");
                app.Run("pick menuCategoryGridView 0");
                app.Run("tap deliveryItemAddToCart");
                app.Run("tap cartBar");
                app.Run("tap singleButton");
                app.Run("button Delivery");
                app.Run("tap answerToggle");
                Assert.Contains("Croissant x 1", app.Run("tap singleButton"));
                app.Run("button OK");
                // A single croissant stays under the minimum, so the server refuses it and the
                // client still has one order.
                Assert.Contains("The minimal delivery order is 500 RUB.", app.WaitFor("minimal"));
                Assert.Single(app.Server.Partner.Clients.Values.Single().Orders);
                // The preview picture of the refused item was still stored.
                Assert.True(Stored(app, "lpImage_2_menu-item-preview_205"));
            }
        }

        [Fact]
        public void OutletOnTheMapShowsItsInfoAndDialsEachPhone()
        {
            using (var app = OnMainScreen())
            {
                app.Run("pick mainScreenList 6");
                app.Run("pick mainScreenList 7");
                // Marker 1 names another outlet, so the info label for marker 0 below is checked
                // against a different name.
                Assert.Contains("marker 1: \"Norvotec on Petrovka\"", app.Screen);
                Assert.Contains("map_info_label TextView \"Norvotec on Tverskaya\"", app.Run("pick mapWithMarkersMap 0"));
                app.Run("tap mapWithMarkersMap");
                Assert.Contains("outlet_info_screen__address_textview TextView \"Tverskaya 1, Moscow\"", app.Screen);
                Assert.Contains("\"Okhotny Ryad\\nTeatralnaya\\n\"", app.Screen);
                Assert.Contains("opening_hours_textview TextView \"8:00-22:00\"", app.Screen);
                // Rows 0 and 1 dial different numbers, so each phone row dials its own number.
                Assert.Contains("host: would open android.intent.action.DIAL tel:+74950000001", app.Run("pick outlet_info_screen__phone_textview 0"));
                Assert.Contains("host: would open android.intent.action.DIAL tel:+74950000003", app.Run("pick outlet_info_screen__phone_textview 1"));
                // The single button opens a route whose destination coordinates come from the
                // outlet.
                Assert.Contains("daddr=55.7558,37.6173", app.Run("tap singleButton"));
            }
        }

        [Fact]
        public void MultiBrandRowsDialAndOpenTheirOwnAddress()
        {
            using (var app = OnMainScreen())
            {
                app.Run("pick mainScreenList 6");
                app.Run("pick mainScreenList 8");
                // Rows are picked in reverse order, so each row is shown to dial its own number
                // and not the one used last.
                Assert.Contains("tel:+74950000002", app.Run("pick multiBrandList 1"));
                Assert.Contains("tel:+74950000001", app.Run("pick multiBrandList 0"));
                app.Run("back");
                app.Run("pick mainScreenList 9");
                // In this list, row 0 opens its address outside the app and row 1 opens it in the
                // app's web view.
                Assert.Contains("host: would open android.intent.action.VIEW http://example.com/tea", app.Run("pick multiBrandList 0"));
                Assert.Contains("webView WebView url \"http://example.com/bakery\"", app.Run("pick multiBrandList 1"));
            }
        }
    }
}
