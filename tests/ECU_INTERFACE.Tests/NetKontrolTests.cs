using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ECU_INTERFACE.classes;
using Xunit;

namespace ECU_INTERFACE.Tests
{
    /// <summary>
    /// Stand-in for the vendor's web site: an HttpListener on this machine, set as the default
    /// proxy, that answers every path with a text other than the expected one, so it always
    /// refuses.
    /// </summary>
    public sealed class VendorSiteStandIn : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Thread thread;
        readonly IWebProxy previousProxy = WebRequest.DefaultWebProxy;

        public List<string> AskedUrls { get; } = new List<string>();

        /// <summary>
        /// Port 0 lets the system pick a free port; the probe is stopped so that HttpListener can
        /// bind the same port.
        /// </summary>
        public VendorSiteStandIn()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
            // This is process-wide: every WebRequest using the default proxy reaches this listener
            // whatever host it names. Dispose restores the previous proxy.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
        }

        void Serve()
        {
            try
            {
                while (true)
                {
                    var context = listener.GetContext();
                    // Serve runs on its own thread while the test reads the list, hence the lock.
                    lock (AskedUrls)
                        AskedUrls.Add(context.Request.Url.ToString());
                    // "closed" is never the expected text, so every check is refused.
                    var body = Encoding.ASCII.GetBytes("closed");
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }
            catch (HttpListenerException) { }
            catch (ObjectDisposedException) { }
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = previousProxy;
            listener.Close();
        }
    }

    public class NetKontrolTests
    {
        [Fact]
        public void RemoteOpen_IsRefusedByTheStandIn()
        {
            using (var site = new VendorSiteStandIn())
            {
                Assert.False(new net_kontrol().sistem_uzaktan_acildimi());
                // Exactly one request per check, and its path must end in the checked file name.
                Assert.Single(site.AskedUrls);
                Assert.EndsWith("_open.txt", site.AskedUrls[0]);
            }
        }

        [Fact]
        public void RemoteShutdown_IsRefusedByTheStandIn()
        {
            using (var site = new VendorSiteStandIn())
            {
                Assert.False(new net_kontrol().uzaktan_kapatildimi_incele());
                Assert.Single(site.AskedUrls);
                Assert.EndsWith("_close.txt", site.AskedUrls[0]);
            }
        }
    }
}
