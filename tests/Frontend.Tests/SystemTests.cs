/*
 * Exercises the app's server-facing parts: push tokens and messages, the debug screen's server and
 * partner switch, crash and log upload, analytics hits, concurrent POSTs from
 * ServerRequesterBlackBerry, and the screens shown for each server failure. Most tests drive an
 * AppSession and read what the fake server stored for its partner. Server.FailWith picks the
 * failure the server answers with until it is set back to null. LaunchAnew deletes the data folder
 * between a kill and a launch, so each failure meets a fresh install. The analytics and POST tests
 * call library code directly, and the POST test runs its own local echo server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using BackendLibrary;
using BackendLibrary.Backend.Blackbox;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using Google.Analytics.Tracking;
using PushSharp.Client;
using Xunit;

namespace Frontend.Tests
{
    public class SystemTests
    {
        private static List<XElement> Logs(AppSession app)
        {
            // Reads the partner's logs under a lock on the partner, and ToList hands the
            // assertions a copy.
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
            // Deleting data removes the cached model and client, so the launch behaves as a first
            // launch; FailWith is set before Launch so that the first request already fails.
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
                    // The token from the push stub must be stored on the one client registered by
                    // the first launch.
                    Assert.Equal(PushHandlerServiceBase.Token, app.Server.Partner.Clients.Values.Single().PushToken);
                }
                Assert.Contains("message \"Hello from the partner\"", app.Run("push Hello from the partner"));
                // The welcome message waits behind it.
                while (app.Screen.Contains("buttons: [OK]"))
                {
                    app.Run("button OK");
                }
                // Once the app is closed, the same kind of push becomes a system notification that
                // carries the partner name; tapping it opens an activity and removes the
                // notification.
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
                // Choosing the test server shows a url ending in /test/; partner 1 is unknown
                // there, and the server says so after the restart.
                Assert.Contains("/test/\"", app.Run("tap debugActivityUseTestServerRadioButton"));
                app.Run("type debugActivityPartnerIdInput 1");
                Assert.Contains("Please restart the app.", app.Run("tap debugActivityChangePersistenceFieldsButton"));
                app.Run("button OK");
                Assert.Contains("message \"Unknown partner\"", app.Run("wait"));
                // The choice persists: the debug screen reopens with Test server checked.
                Assert.Contains("debugActivityUseTestServerRadioButton RadioButton \"Test server\" checked", app.Run("start DebugActivity"));
                app.Run("type debugActivityPartnerIdInput 1744");
                // Switching back to partner 1744 and relaunching registers a new client, so the
                // partner now holds two.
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
                // A non-numeric partner id makes the change button throw a FormatException, which
                // the host reports as a crash.
                app.Run("type debugActivityPartnerIdInput abc");
                Assert.Contains("host: app crashed: System.FormatException", app.Run("tap debugActivityChangePersistenceFieldsButton"));
                // No crash log has reached the server at this point.
                Assert.DoesNotContain(Logs(app), l => l.Element("log")?.Attribute("id") != null);
                app.Kill();
                // Starts that get no answer, then the server's error answer, keep the crash log as it was.
                foreach (string failure in new[] { "500", "force-update" })
                {
                    app.Server.FailWith = failure;
                    app.Launch();
                    app.Run("wait");
                    app.Kill();
                }
                app.Server.FailWith = null;
                app.Launch();
                app.Run("wait");
                // Only the normal start delivers the crash, exactly once; its id names the
                // unhandled exception and its text keeps the parse message.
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
                // The blackbox record of opened screens goes up with normal syncs, while log
                // entries are sent only after the send-log button.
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
            // These calls run on the static engine without a session, and the tracker stub records
            // each hit as a dictionary of Analytics parameters keyed &t, &cd, &ec, &ea, &el and
            // &ev.
            Engine.Analytics.SCREEN_OPENED(ApplicationScreenType.CardScreen, new AnalyticsOption(AnalyticsOption.CardId, 7));
            Engine.Analytics.MAIN_SCREEN_CARD_PRESSED(new Present { Id = 11, PreviewText = "Coffee beans 250 g" });
            Engine.Analytics.CUSTOM_EVENT("TWO_OPTIONS", new AnalyticsOption("FIRST", "category"), new AnalyticsOption("SECOND", "action"));
            List<IDictionary<string, string>> sent = EasyTracker.GetInstance(null).Sent;
            // Sent is locked while the predicates read it.
            lock (sent)
            {
                Assert.Contains(sent, hit => hit["&t"] == "appview" && hit["&cd"] == "CardScreen");
                Assert.Contains(sent, hit => hit["&t"] == "event" && hit["&ec"] == "SCREEN" && hit["&ea"] == "OPENED" && hit["&el"] == "CardScreen" && hit["&ev"] == "7");
                // The card id is the event's value, 0 where an event has no number.
                Assert.Contains(sent, hit => hit["&t"] == "event" && hit["&ea"] == "CARD_PRESSED" && hit["&el"] == "Coffee beans 250 g" && hit["&ev"] == "11");
                // With two options, the custom name becomes the category, the first option's value
                // the action and the second's the label.
                Assert.Contains(sent, hit => hit["&t"] == "event" && hit["&ec"] == "TWO_OPTIONS" && hit["&ea"] == "category" && hit["&el"] == "action" && hit["&ev"] == "0");
            }
        }

        // Answers an HTTP POST with its own body after a pause, so POSTs sent together are in flight at once.
        private static void Echo(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                var head = new StringBuilder();
                // Reads one byte at a time up to the blank line that ends the headers, so no body
                // byte is consumed early.
                while (!head.ToString().EndsWith("\r\n\r\n"))
                {
                    head.Append((char)stream.ReadByte());
                }
                // Content-Length is matched regardless of case and sizes the body; the body
                // <request id="0"/> gives 17 bytes.
                var body = new byte[int.Parse(Regex.Match(head.ToString(), @"Content-Length: (\d+)", RegexOptions.IgnoreCase).Groups[1].Value)];
                // Read may return fewer bytes than asked, so each count is added until the body is
                // full.
                for (int read = 0; read < body.Length; read += stream.Read(body, read, body.Length - read))
                {
                }
                // The pause keeps both requests open at once, so crossed answers would show up in
                // the result.
                Thread.Sleep(500);
                // An exact length together with Connection: close lets the client read the whole
                // answer and finish.
                byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(answer, 0, answer.Length);
                stream.Write(body, 0, body.Length);
            }
        }

        [Fact]
        public void BlackBerryPostsSentTogetherGetTheirOwnAnswers()
        {
            // Port 0 takes a free port, which is read back from LocalEndpoint to build the url.
            var echo = new TcpListener(IPAddress.Loopback, 0);
            echo.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = echo.AcceptTcpClient();
                        // Each connection gets its own background thread, so the second POST is
                        // not queued behind the first one's pause.
                        new Thread(() => Echo(client)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException)
                {
                    // Stopped.
                }
            }) { IsBackground = true }.Start();
            string echoUrl = "http://127.0.0.1:" + ((IPEndPoint)echo.LocalEndpoint).Port + "/";
            var answers = new string[2];
            // Each thread writes only its own slot, so answers[i] must be the echo of request i.
            var posts = Enumerable.Range(0, 2).Select(i => new Thread(() => answers[i] = ServerRequesterBlackBerry.SendPOSTRequest(echoUrl, "<request id=\"" + i + "\"/>"))).ToList();
            posts.ForEach(post => post.Start());
            // Join with a timeout fails the test instead of hanging when a request never returns.
            posts.ForEach(post => Assert.True(post.Join(TimeSpan.FromSeconds(30))));
            Assert.Equal(new[] { "<request id=\"0\"/>", "<request id=\"1\"/>" }, answers);
            // Stopping the listener makes AcceptTcpClient throw, which ends the accept loop
            // through its catch.
            echo.Stop();
        }

        [Fact]
        public void NetworkFailuresAtFirstLaunchShowTheirScreens()
        {
            // Maps each FailWith value to text on the screen a fresh install shows; not-registered
            // and bad-server share the same text.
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
                // With the server stopped and no failure set, the unreachable server reads as no
                // connection, the same as a 500.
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
                // At a later launch both answers ask for a restart; with FailWith cleared, OK
                // starts the app over.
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
                // Both restarts end on the first launch questions again.
                Assert.Contains("Do you have a promo code?", app.Screen);
                // Only "not-registered" makes the app register again.
                Assert.Equal(2, app.Server.Partner.Clients.Count);
            }
        }
    }
}
