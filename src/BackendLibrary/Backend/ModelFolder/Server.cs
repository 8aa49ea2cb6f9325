using System;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// The known servers, all under the LP_SERVER_URL setting (http://127.0.0.1:8085/ when it is not
    /// set): the release server at its root, the others each under a path of its own.
    /// </summary>
    public class Server
    {
        private static readonly string SettingUrl = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("LP_SERVER_URL"))
            ? "http://127.0.0.1:8085/" : Environment.GetEnvironmentVariable("LP_SERVER_URL").TrimEnd('/') + "/";

        public static readonly Server RELEASE_SERVER = new Server(SettingUrl);
        public static readonly Server TEST_SERVER = new Server(SettingUrl + "test/");
        public static readonly Server ALPHA_TEST_SERVER = new Server(SettingUrl + "alpha-test/");
        public static readonly Server AUTOTEST_SERVER = new Server(SettingUrl + "autotest/");
        public static readonly Server ZUKOV_SERVER = new Server(SettingUrl + "zukov/");

        public string UrlGet { get; private set; }
        public string IpUrlPost { get; private set; }

        private Server(string url)
        {
            UrlGet = url;
            IpUrlPost = url;
        }

        /// <summary>
        /// A URL that is none of the known ones (a server root sent by the server) gets a server of
        /// its own.
        /// </summary>
        public static Server GetServerByUrl(string url)
        {
            foreach (var server in new[] { RELEASE_SERVER, TEST_SERVER, ALPHA_TEST_SERVER, AUTOTEST_SERVER, ZUKOV_SERVER })
            {
                if (server.UrlGet == url || server.IpUrlPost == url)
                {
                    return server;
                }
            }
            return new Server(url);
        }
    }
}
