// Stand-in for the push SDK (namespace Push.Xg) and its demo wrapper XgPushDemo.PushHelper that PegionDatacs calls:
// only the members called. A message to one account (device token, title, text and the bill fields the phone app
// opens) is posted as JSON to the push service named by the appSetting "PushServiceUrl" (here the stand-in
// stubs/PushService/push_service.py on 127.0.0.1); the service's reply is returned.
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace Push.Xg
{
    public class XgPushClient
    {
        public static string PushSingleAccount(string account, string deviceToken, string title, string content, Dictionary<string, string> custom)
        {
            string body = JsonConvert.SerializeObject(new { account = account, token = deviceToken, title = title, content = content, custom = custom });
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                return client.UploadString(ConfigurationManager.AppSettings["PushServiceUrl"], body);
            }
        }
    }
}

namespace XgPushDemo
{
    public class PushHelper
    {
        private readonly string deviceToken;
        private readonly string title;
        private readonly string content;

        public PushHelper(string deviceToken, string title, string content)
        {
            this.deviceToken = deviceToken;
            this.title = title;
            this.content = content;
        }

        /// <summary>
        /// Pushes to one account; the fields go along as the message's custom content.
        /// </summary>
        public string DemoPushSingleAccount(string page, string dbName, string editionName, string isBusiness, string billType, string billTypeId,
            string billNumberId, string bTypeId, string billTypeName, string account, string title, string content)
        {
            Dictionary<string, string> custom = new Dictionary<string, string>
            {
                { "page", page }, { "DbName", dbName }, { "EditionName", editionName }, { "IsBusiness", isBusiness },
                { "BillType", billType }, { "BillTypeID", billTypeId }, { "BillNumberID", billNumberId },
                { "BTypeID", bTypeId }, { "BillTypeName", billTypeName }
            };
            return Push.Xg.XgPushClient.PushSingleAccount(account, deviceToken, title ?? this.title, content ?? this.content, custom);
        }
    }
}
