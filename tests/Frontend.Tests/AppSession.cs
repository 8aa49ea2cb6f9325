using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace Frontend.Tests
{
    /// <summary>
    /// The app started on the Device (a child process with its own storage) against an in-process server
    /// stand-in. Run sends one Device command and returns the screen printed after it.
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        public readonly LpServer.Server Server;
        public readonly string Url;
        public readonly string Home = Path.Combine(Path.GetTempPath(), "lp-test-" + Guid.NewGuid().ToString("N"));
        public readonly StringBuilder Transcript = new StringBuilder();
        public string Screen;
        private Process _device;

        /// <summary>changeData, when given, changes a copy of the server stand-in's partner.xml that this session serves.</summary>
        public AppSession(Action<XElement> changeData = null)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            Directory.CreateDirectory(Home);
            string dataFile = null;
            if (changeData != null)
            {
                XElement data = XElement.Load(Path.Combine(AppContext.BaseDirectory, "partner.xml"));
                changeData(data);
                dataFile = Path.Combine(Home, "partner.xml");
                data.Save(dataFile);
            }
            Server = LpServer.Server.Start(Url, dataFile);
            Launch();
        }

        /// <summary>Starts the app from the launcher, as a tap on its icon does.</summary>
        public string Launch()
        {
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Device.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            info.Environment["LP_SERVER_URL"] = Url;
            info.Environment["HOME"] = Home;
            info.Environment["XDG_DATA_HOME"] = Path.Combine(Home, "data");
            _device = Process.Start(info);
            return Screen = Read();
        }

        public string Run(string command)
        {
            _device.StandardInput.WriteLine(command);
            _device.StandardInput.Flush();
            return Screen = Read();
        }

        /// <summary>
        /// Waits (Device `wait`, at most 20 times) until the screen shows text: the app's worker may still be busy.
        /// Messages that may come first, in any order, are closed by their buttons: ("message text", "button").
        /// </summary>
        public string WaitFor(string text, params (string Message, string Button)[] closing)
        {
            for (int i = 0; i < 20 && !Run("wait").Contains(text); i++)
            {
                var dialog = closing.FirstOrDefault(d => Screen.Contains(d.Message));
                if (dialog.Button != null)
                {
                    Run("button " + dialog.Button);
                }
            }
            return Screen;
        }

        /// <summary>Leaves the first launch's slideshow from its last page and closes the welcome message that follows.</summary>
        public void CloseSlideshowAndWelcome()
        {
            WaitFor("slideshow_activity__pager");
            Run("pick slideshow_activity__pager 5");
            Run("tap #1");
            Assert.Contains("Welcome to Norvotec Coffee!", WaitFor("Welcome to Norvotec Coffee!"));
            Run("button OK");
        }

        /// <summary>Ends the Device process, as the system does when it kills the app.</summary>
        public void Kill()
        {
            if (!_device.HasExited)
            {
                _device.Kill(true);
                _device.WaitForExit();
            }
        }

        // One screen ends at the blank line the Device prints after it.
        private string Read()
        {
            var screen = new StringBuilder();
            var reading = _device.StandardOutput.ReadLineAsync();
            while (reading.Wait(TimeSpan.FromSeconds(90)) && reading.Result != null && reading.Result.Length > 0)
            {
                screen.AppendLine(reading.Result);
                reading = _device.StandardOutput.ReadLineAsync();
            }
            Transcript.Append(screen).AppendLine();
            return screen.ToString();
        }

        public void Dispose()
        {
            Kill();
            Server.Stop();
            try
            {
                Directory.Delete(Home, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
