using System;
using System.IO;
using System.Net;

namespace Tests.Support
{
    /// <summary>
    /// Test-only SOAP service on a LocalListener: GET (?WSDL) names the namespace http://tempuri.org/,
    /// each POST is recorded and answered with the given status and the given element in the SOAP body.
    /// Dispose stops it.
    /// </summary>
    public class SoapListener : IDisposable
    {
        public string SoapAction, Body;
        private readonly LocalListener listener;

        public string Host
        {
            get { return listener.Host; }
        }

        public SoapListener(HttpStatusCode status, string answerBody)
        {
            listener = new LocalListener("text/xml; charset=utf-8", ctx =>
            {
                if (ctx.Request.HttpMethod == "GET")
                {
                    return "<wsdl:definitions xmlns:wsdl=\"http://schemas.xmlsoap.org/wsdl/\" targetNamespace=\"http://tempuri.org/\" />";
                }
                SoapAction = ctx.Request.Headers["SOAPAction"];
                Body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                ctx.Response.StatusCode = (int)status;
                return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                    + answerBody + "</soap:Body></soap:Envelope>";
            });
        }

        public void Dispose()
        {
            listener.Dispose();
        }
    }
}
