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
            // Null when the key is missing from appSettings.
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
            return Wlgj.DBUtility.LineWay.QuerySoapWebService(url, methodName, pars);
        }

        /// <summary>
        /// The whole body is read as UTF-8, whatever charset the server declares. GetResponse
        /// throws WebException on a non-success status, so callers get that exception and not an
        /// error body.
        /// </summary>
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
            // postData is sent exactly as given, so values in it must already be URL-encoded.
            byte[] data = Encoding.UTF8.GetBytes(postData);
            using (Stream stream = request.GetRequestStream())
            {
                // The request stream is closed before Read calls GetResponse, which is why the
                // write has its own using block.
                stream.Write(data, 0, data.Length);
            }
            return Read(request);
        }
    }
}
