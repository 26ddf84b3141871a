using System.IO;
using System.Net;
using Tests.Support;
using Xunit;

namespace Tests.Tools
{
    // C5/C2: the registration server's time, asked over SOAP (Install.GetDate -> LineWay)
    public class RegisterServerTimeTests
    {
        private string soapAction, body;

        // a local SOAP service: ?WSDL names the namespace, POST answers with the given status and envelope
        private LocalListener Serve(HttpStatusCode status, string answerBody)
        {
            return new LocalListener("text/xml; charset=utf-8", ctx =>
            {
                if (ctx.Request.HttpMethod == "GET")
                {
                    return "<wsdl:definitions xmlns:wsdl=\"http://schemas.xmlsoap.org/wsdl/\" targetNamespace=\"http://tempuri.org/\" />";
                }
                soapAction = ctx.Request.Headers["SOAPAction"];
                body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                ctx.Response.StatusCode = (int)status;
                return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                    + answerBody + "</soap:Body></soap:Envelope>";
            });
        }

        [Fact]
        public void ReadsTheServerTimeFromTheSoapAnswer()
        {
            using (LocalListener server = Serve(HttpStatusCode.OK,
                "<GetDatetimeResponse xmlns=\"http://tempuri.org/\"><GetDatetimeResult>2026-12-13 20:00:00</GetDatetimeResult></GetDatetimeResponse>"))
            {
                Assert.Equal("2026-12-13 20:00:00", new LanvaTro.Install().GetDate(server.Host));
                Assert.Equal("\"http://tempuri.org/GetDatetime\"", soapAction);
                Assert.Contains("<GetDatetime xmlns=\"http://tempuri.org/\"", body);
            }
        }

        [Fact]
        public void ASoapFaultCountsAsNoAnswer()
        {
            using (LocalListener server = Serve(HttpStatusCode.InternalServerError,
                "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>down</faultstring></soap:Fault>"))
            {
                Assert.Equal("false", new LanvaTro.Install().GetDate(server.Host));
            }
        }
    }
}
