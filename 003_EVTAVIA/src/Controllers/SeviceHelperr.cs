using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace EVTAVIA.Controllers
{
    /// <summary>
    /// 访问外部服务：注册服务器（SOAP 1.1 WebService）与微信小助手服务器（HTTP GET/POST）
    /// </summary>
    public class SeviceHelperr
    {
        /// <summary>注册服务器 WebService 的地址（配置 RegServiceUrl）</summary>
        public static string RegServiceUrl
        {
            get { return ConfigurationManager.AppSettings["RegServiceUrl"]; }
        }

        /// <summary>微信小助手服务器默认地址（主机[:端口]，配置 WXSerUrl）</summary>
        public static string WXSerUrl
        {
            get { return ConfigurationManager.AppSettings["WXSerUrl"]; }
        }

        /// <summary>
        /// 以 SOAP 调用 WebService 方法，返回以 &lt;方法名Result&gt; 为根的文档
        /// </summary>
        public static XmlDocument QuerySoapWebService(string url, string methodName, IDictionary pars)
        {
            string xmlNs = GetXml(url + "?WSDL", null, null).DocumentElement.GetAttribute("targetNamespace");
            StringBuilder body = new StringBuilder();
            body.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>");
            body.Append("<" + methodName + " xmlns=\"" + xmlNs + "\">");
            foreach (DictionaryEntry entry in pars)
            {
                body.Append("<" + entry.Key + ">" + System.Security.SecurityElement.Escape(Convert.ToString(entry.Value)) + "</" + entry.Key + ">");
            }
            body.Append("</" + methodName + "></soap:Body></soap:Envelope>");
            XmlDocument doc = GetXml(url, "\"" + xmlNs.TrimEnd('/') + "/" + methodName + "\"", body.ToString());
            XmlNamespaceManager mgr = new XmlNamespaceManager(doc.NameTable);
            mgr.AddNamespace("ns", xmlNs);
            XmlNode result = doc.SelectSingleNode("//ns:" + methodName + "Result", mgr);
            if (result == null)
            {
                throw new XmlException("no " + methodName + "Result from " + url);
            }
            XmlDocument resultDoc = new XmlDocument();
            resultDoc.AppendChild(resultDoc.ImportNode(result, true));
            return resultDoc;
        }

        private static XmlDocument GetXml(string url, string soapAction, string body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            if (body != null)
            {
                request.Method = "POST";
                request.ContentType = "text/xml; charset=utf-8";
                request.Headers.Add("SOAPAction", soapAction);
                byte[] data = Encoding.UTF8.GetBytes(body);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Read(request));
            return doc;
        }

        private static string Read(HttpWebRequest request)
        {
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>GET 请求，返回应答正文</summary>
        public static string GETPage(string url)
        {
            return Read((HttpWebRequest)WebRequest.Create(url));
        }

        /// <summary>POST 表单（postData 形如 a=b），返回应答正文</summary>
        public static string POSTPage(string url, string postData)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            byte[] data = Encoding.UTF8.GetBytes(postData);
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            return Read(request);
        }
    }
}
