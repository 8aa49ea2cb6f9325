using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BackendLibrary;
using BackendLibrary.Backend.Blackbox;
using BackendLibrary.Backend.EngineFolder;
using Google.Analytics.Tracking;
using PushSharp.Client;
using Xunit;

namespace Frontend.Tests
{
    public class SystemTests
    {
        private static List<XElement> Logs(AppSession app)
        {
            lock (app.Server.Partner)
            {
                return app.Server.Partner.Logs.ToList();
            }
        }

        // Answers the first launch's questions; the slideshow comes up.
        private static void PassFirstLaunch(AppSession app)
        {
            app.WaitFor("Do you have a promo code?");
            app.Run("button No promo code");
            app.WaitFor("move your points here");
            app.Run("button Cancel");
        }

        // A new install on the same phone whose requests the server answers with failure.
        private static string LaunchAnew(AppSession app, string failure)
        {
            app.Kill();
            Directory.Delete(Path.Combine(app.Home, "data"), true);
            app.Server.FailWith = failure;
            app.Launch();
            return app.Run("wait");
        }

        [Fact]
        public void PushTokenReachesServerAndPushIsShownInAppOrAsNotification()
        {
            using (var app = new AppSession())
            {
                PassFirstLaunch(app);
                lock (app.Server.Partner)
                {
                    Assert.Equal(PushHandlerServiceBase.Token, app.Server.Partner.Clients.Values.Single().PushToken);
                }
                Assert.Contains("message \"Hello from the partner\"", app.Run("push Hello from the partner"));
                // The welcome message waits behind it.
                while (app.Screen.Contains("buttons: [OK]"))
                {
                    app.Run("button OK");
                }
                Assert.Contains("host: app closed", app.Run("back"));
                Assert.Contains("notification: Harbor Lounge: Second news", app.Run("push Second news"));
                Assert.DoesNotContain("== no activity ==", app.Run("tap notification"));
                Assert.DoesNotContain("notification:", app.Screen);
            }
        }

        [Fact]
        public void DebugScreenChangesServerAndPartner()
        {
            using (var app = new AppSession())
            {
                PassFirstLaunch(app);
                app.Run("start DebugActivity");
                Assert.Contains("/test/\"", app.Run("tap debugActivityUseTestServerRadioButton"));
                app.Run("type debugActivityPartnerIdInput 1");
                Assert.Contains("Please restart the app.", app.Run("tap debugActivityChangePersistenceFieldsButton"));
                app.Run("button OK");
                Assert.Contains("message \"Unknown partner\"", app.Run("wait"));
                Assert.Contains("debugActivityUseTestServerRadioButton RadioButton \"Test server\" checked", app.Run("start DebugActivity"));
                app.Run("type debugActivityPartnerIdInput 1744");
                app.Run("tap debugActivityChangePersistenceFieldsButton");
                app.Kill();
                app.Launch();
                app.Run("wait");
                Assert.Equal(2, app.Server.Partner.Clients.Count);
                Assert.Contains("Do you have a promo code?", app.Screen);
            }
        }

        [Fact]
        public void CrashIsKeptAndSentOnNextStart()
        {
            using (var app = new AppSession())
            {
                app.Run("wait");
                app.Run("start DebugActivity");
                app.Run("type debugActivityPartnerIdInput abc");
                Assert.Contains("host: app crashed: System.FormatException", app.Run("tap debugActivityChangePersistenceFieldsButton"));
                Assert.DoesNotContain(Logs(app), l => l.Element("log")?.Attribute("id") != null);
                app.Kill();
                app.Launch();
                app.Run("wait");
                XElement crash = Logs(app).Single(l => l.Element("log")?.Attribute("id") != null).Element("log");
                Assert.Equal("unhandled exception (System.Private.CoreLib)", (string)crash.Attribute("id"));
                Assert.Contains("The input string 'abc' was not in a correct format.", crash.Value);
            }
        }

        [Fact]
        public void LogBoxesAndBlackBoxAreSentToTheServer()
        {
            using (var app = new AppSession())
            {
                PassFirstLaunch(app);
                app.Kill();
                app.Launch();
                app.Run("wait");
                app.Run("start DebugActivity");
                Assert.Contains(Logs(app), l => ((string)l.Element("blackbox") ?? "").Contains("ACTION :: SCREEN_OPENED"));
                Assert.DoesNotContain(Logs(app), l => l.Elements("log").Any());
                app.Run("tap debugActivitySendLogButton");
                app.Run("wait");
                Assert.Contains(Logs(app), l => l.Elements("log").Any(e => e.Value.StartsWith("SyncTask completed")));
            }
        }

        [Fact]
        public void AnalyticsEventsReachTheTracker()
        {
            Engine.Analytics.SCREEN_OPENED(ApplicationScreenType.CardScreen, new AnalyticsOption(AnalyticsOption.CardId, 7));
            List<IDictionary<string, string>> sent = EasyTracker.GetInstance(null).Sent;
            lock (sent)
            {
                Assert.Contains(sent, hit => hit["&t"] == "appview" && hit["&cd"] == "CardScreen");
                Assert.Contains(sent, hit => hit["&t"] == "event" && hit["&ec"] == "SCREEN" && hit["&ea"] == "OPENED" && hit["&el"] == "CardScreen");
            }
        }

        [Fact]
        public void NetworkFailuresAtFirstLaunchShowTheirScreens()
        {
            var expected = new Dictionary<string, string>
            {
                { "html", "This Wi-Fi network needs a login in the browser first." },
                { "500", "No internet connection." },
                { "not-registered", "The app could not start." },
                { "bad-server", "The app could not start." },
                { "force-update", "Please update the app" }
            };
            using (var app = new AppSession())
            {
                foreach (var failure in expected)
                {
                    Assert.Contains(failure.Value, LaunchAnew(app, failure.Key));
                }
                app.Server.Stop();
                Assert.Contains("No internet connection.", LaunchAnew(app, null));
            }
        }

        [Fact]
        public void ErrorAnswersAtLaterLaunchAskForRestart()
        {
            using (var app = new AppSession())
            {
                PassFirstLaunch(app);
                foreach (string failure in new[] { "bad-request", "not-registered" })
                {
                    app.Kill();
                    app.Server.FailWith = failure;
                    app.Launch();
                    Assert.Contains("Please restart the app.", app.Run("wait"));
                    app.Server.FailWith = null;
                    Assert.DoesNotContain("Please restart the app.", app.Run("button OK"));
                    app.Run("wait");
                }
                Assert.Contains("Do you have a promo code?", app.Screen);
                // Only "not-registered" makes the app register again.
                Assert.Equal(2, app.Server.Partner.Clients.Count);
            }
        }
    }
}
