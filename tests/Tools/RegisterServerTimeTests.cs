using System.Net;
using Tests.Support;
using Xunit;

namespace Tests.Tools
{
    // The registration server's time, asked over SOAP (Install.GetDate -> LineWay)
    public class RegisterServerTimeTests
    {
        [Fact]
        public void ReadsTheServerTimeFromTheSoapAnswer()
        {
            using (SoapListener server = new SoapListener(HttpStatusCode.OK,
                "<GetDatetimeResponse xmlns=\"http://tempuri.org/\"><GetDatetimeResult>2026-12-13 20:00:00</GetDatetimeResult></GetDatetimeResponse>"))
            {
                Assert.Equal("2026-12-13 20:00:00", new LanvaTro.Install().GetDate(server.Host));
                // The header value includes its own double quotes.
                Assert.Equal("\"http://tempuri.org/GetDatetime\"", server.SoapAction);
                Assert.Contains("<GetDatetime xmlns=\"http://tempuri.org/\"", server.Body);
            }
        }

        [Fact]
        public void ASoapFaultCountsAsNoAnswer()
        {
            using (SoapListener server = new SoapListener(HttpStatusCode.InternalServerError,
                "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>down</faultstring></soap:Fault>"))
            {
                // A 500 answer with a fault gives the string "false" rather than an exception.
                Assert.Equal("false", new LanvaTro.Install().GetDate(server.Host));
            }
        }
    }
}
