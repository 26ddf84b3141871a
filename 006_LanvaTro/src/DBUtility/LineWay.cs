using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace Wlgj.DBUtility
{
    /// <summary>
    /// 调用WebService(SOAP 1.1)的帮助类。
    /// 返回的XmlDocument以方法的 &lt;方法名Result&gt; 节点为根，调用者读它的子节点。
    /// </summary>
    public class LineWay
    {
        /// <summary>
        /// 用SOAP调用WebService的方法
        /// </summary>
        /// <param name="URL">WebService地址，如 http://host/MD5Decrypt.asmx</param>
        /// <param name="MethodName">方法名</param>
        /// <param name="Pars">参数(Hashtable 或 Dictionary&lt;string, object&gt;)</param>
        public static XmlDocument QuerySoapWebService(String URL, String MethodName, IDictionary Pars)
        {
            // Reading the WSDL costs one extra request before every call. If it fails, the
            // exception is thrown before the call is sent.
            string XmlNs = GetNamespace(URL);
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(URL);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            request.Headers.Add("SOAPAction", "\"" + XmlNs + (XmlNs.EndsWith("/") ? "" : "/") + MethodName + "\"");
            byte[] data = EncodeParsToSoap(Pars, XmlNs, MethodName);
            // ContentLength counts UTF-8 bytes, not characters. A Chinese character takes three
            // bytes.
            request.ContentLength = data.Length;
            using (Stream writer = request.GetRequestStream())
            {
                writer.Write(data, 0, data.Length);
            }
            // An HTTP error status, including a SOAP fault sent with 500, makes GetResponse throw
            // WebException, so the fault body is never parsed here.
            XmlDocument doc = ReadXmlResponse(request.GetResponse());

            XmlNamespaceManager mgr = new XmlNamespaceManager(doc.NameTable);
            mgr.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
            mgr.AddNamespace("ns", XmlNs);
            // The Result element is searched for anywhere in the answer, but only in the service's
            // target namespace.
            XmlNode result = doc.SelectSingleNode("//ns:" + MethodName + "Result", mgr);
            if (result == null)
            {
                throw new XmlException("no " + MethodName + "Result in the answer of " + URL);
            }
            XmlDocument doc2 = new XmlDocument();
            // ImportNode copies the node and its children, so the returned document no longer
            // depends on the response document.
            doc2.AppendChild(doc2.ImportNode(result, true));
            return doc2;
        }

        /// <summary>
        /// 从WSDL读出WebService的命名空间
        /// </summary>
        private static string GetNamespace(String URL)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URL + "?WSDL");
            XmlDocument doc = ReadXmlResponse(request.GetResponse());
            // If the WSDL root has no targetNamespace, GetAttribute returns "" and the request
            // elements go out with no namespace.
            return doc.DocumentElement.GetAttribute("targetNamespace");
        }

        private static byte[] EncodeParsToSoap(IDictionary Pars, String XmlNs, String MethodName)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"></soap:Envelope>");
            XmlDeclaration decl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
            doc.InsertBefore(decl, doc.DocumentElement);
            XmlElement soapBody = doc.CreateElement("soap", "Body", "http://schemas.xmlsoap.org/soap/envelope/");
            XmlElement soapMethod = doc.CreateElement(MethodName, XmlNs);
            // A null Pars throws here. Each key becomes an element name and must be a valid XML
            // name. A null value gives an empty element.
            foreach (DictionaryEntry entry in Pars)
            {
                XmlElement soapPar = doc.CreateElement(entry.Key.ToString(), XmlNs);
                soapPar.InnerText = entry.Value == null ? "" : entry.Value.ToString();
                soapMethod.AppendChild(soapPar);
            }
            soapBody.AppendChild(soapMethod);
            doc.DocumentElement.AppendChild(soapBody);
            return Encoding.UTF8.GetBytes(doc.OuterXml);
        }

        private static XmlDocument ReadXmlResponse(WebResponse response)
        {
            using (response)
            {
                // The answer is read as UTF-8, whatever charset the server declares.
                using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(sr.ReadToEnd());
                    return doc;
                }
            }
        }
    }
}
