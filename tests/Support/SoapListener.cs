using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Tests.Support
{
    /// <summary>
    /// Test-only SOAP service on 127.0.0.1 (a free port): GET (?WSDL) names the namespace http://tempuri.org/,
    /// each POST is recorded and answered with the given status and the given element in the SOAP body.
    /// Dispose stops it.
    /// </summary>
    public class SoapListener : IDisposable
    {
        public readonly string Host;
        public string SoapAction, Body;
        private readonly HttpListener listener = new HttpListener();

        public SoapListener(HttpStatusCode status, string answerBody)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Host = "127.0.0.1:" + port;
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
                    string answer;
                    if (ctx.Request.HttpMethod == "GET")
                    {
                        answer = "<wsdl:definitions xmlns:wsdl=\"http://schemas.xmlsoap.org/wsdl/\" targetNamespace=\"http://tempuri.org/\" />";
                    }
                    else
                    {
                        SoapAction = ctx.Request.Headers["SOAPAction"];
                        Body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                        ctx.Response.StatusCode = (int)status;
                        answer = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                            + answerBody + "</soap:Body></soap:Envelope>";
                    }
                    byte[] data = Encoding.UTF8.GetBytes(answer);
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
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
