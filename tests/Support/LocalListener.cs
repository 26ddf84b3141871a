using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Tests.Support
{
    /// <summary>
    /// Test-only HTTP server on 127.0.0.1 on a free port: each request goes to the test's handler, which returns the
    /// answer's text, on a background task. Dispose it in the test's finally (a using block): it stops listening.
    /// </summary>
    public class LocalListener : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        /// <summary>"127.0.0.1:port"</summary>
        public string Host { get; }

        public LocalListener(string contentType, Func<HttpListenerContext, string> handle)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Host = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add("http://" + Host + "/");
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try
                    {
                        ctx = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    byte[] data = Encoding.UTF8.GetBytes(handle(ctx));
                    ctx.Response.ContentType = contentType;
                    ctx.Response.ContentLength64 = data.Length;
                    ctx.Response.KeepAlive = false;
                    ctx.Response.OutputStream.Write(data, 0, data.Length);
                    ctx.Response.Close();
                }
            });
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
