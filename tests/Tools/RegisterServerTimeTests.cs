using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Tests.Tools
{
    // C5/C2: the registration server's time, asked over SOAP (Install.GetDate -> LineWay)
    public class RegisterServerTimeTests
    {
        private string soapAction, body;

        // a local SOAP service: ?WSDL names the namespace, POST answers with the given status and envelope
        private string Serve(HttpStatusCode status, string answerBody)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    var ctx = listener.GetContext();
                    string answer;
                    if (ctx.Request.HttpMethod == "GET")
                    {
                        answer = "<wsdl:definitions xmlns:wsdl=\"http://schemas.xmlsoap.org/wsdl/\" targetNamespace=\"http://tempuri.org/\" />";
                    }
                    else
                    {
                        soapAction = ctx.Request.Headers["SOAPAction"];
                        body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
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
            return "127.0.0.1:" + port;
        }

        [Fact]
        public void ReadsTheServerTimeFromTheSoapAnswer()
        {
            string host = Serve(HttpStatusCode.OK,
                "<GetDatetimeResponse xmlns=\"http://tempuri.org/\"><GetDatetimeResult>2026-12-13 20:00:00</GetDatetimeResult></GetDatetimeResponse>");

            Assert.Equal("2026-12-13 20:00:00", new LanvaTro.Install().GetDate(host));
            Assert.Equal("\"http://tempuri.org/GetDatetime\"", soapAction);
            Assert.Contains("<GetDatetime xmlns=\"http://tempuri.org/\"", body);
        }

        [Fact]
        public void ASoapFaultCountsAsNoAnswer()
        {
            string host = Serve(HttpStatusCode.InternalServerError,
                "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>down</faultstring></soap:Fault>");

            Assert.Equal("false", new LanvaTro.Install().GetDate(host));
        }
    }
}
