/*
 * Starts the Python stub server once for the "web" collection and sends the HTTP requests of the
 * tests through it by setting http_proxy. It reads the proxy port from the first line that the
 * server prints.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace XBSEOTools.Tests
{
    /// <summary>
    /// démarre le serveur de stubs/ et y envoie les requêtes de libcurl par http_proxy
    /// </summary>
    public class StubWeb : IDisposable
    {
        private Process _server;

        public StubWeb()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Goes up from the test binary folder until stubs/server.py is found; trimming the
            // trailing '/' makes GetDirectoryName go up one level.
            while (!File.Exists(Path.Combine(root, "stubs", "server.py")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            _server = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(root, "stubs", "server.py") + "\" 0")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // ReadLine waits until the server prints its port, and later requests in this process
            // go through that proxy.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + _server.StandardOutput.ReadLine());
            // Clears sitemaps left by earlier runs, once for the whole collection.
            if (Directory.Exists("ListWebSites"))
                Directory.Delete("ListWebSites", true);
        }

        public void Dispose()
        {
            _server.Kill();
        }
    }

    /// <summary>
    /// xunit creates one StubWeb for every class marked [Collection("web")] and disposes it after
    /// them.
    /// </summary>
    [CollectionDefinition("web")]
    public class WebCollection : ICollectionFixture<StubWeb>
    {
    }
}
