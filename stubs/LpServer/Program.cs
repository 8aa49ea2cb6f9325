// Stands in for the loyalty platform server: starts it on LP_SERVER_URL until Enter or Ctrl+C.
using System;
using System.Threading;

namespace LpServer
{
    public static class Program
    {
        public static void Main()
        {
            string url = Environment.GetEnvironmentVariable("LP_SERVER_URL");
            Server server = Server.Start(string.IsNullOrEmpty(url) ? "http://127.0.0.1:8085/" : url);
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            new Thread(() => { if (Console.ReadLine() != null) stop.Set(); }) { IsBackground = true }.Start();
            stop.Wait();
            server.Stop();
        }
    }
}
