using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Tests.Admin
{
    /// <summary>
    /// Test-only request for an admin-site controller: query string and form values, a session,
    /// a body, and a site folder that Server.MapPath maps "~/" to.
    /// </summary>
    public class AdminRequest : HttpContextBase
    {
        public readonly NameValueCollection Query = new NameValueCollection();
        public readonly NameValueCollection Form = new NameValueCollection();
        public string Body = "";
        public readonly string SiteDir;
        private readonly Dictionary<string, object> session = new Dictionary<string, object>();

        public AdminRequest(string dbName)
        {
            // Each request gets its own folder, named by a new GUID, so saved files never cross
            // between tests. Nothing here deletes it.
            SiteDir = Path.Combine(Path.GetDirectoryName(typeof(AdminRequest).Assembly.Location), "admin-sites", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(SiteDir);
            // Defaults the tests rely on: LoginId 00001 and PassWord pw are asserted in
            // AdminTests.
            Query["DBName"] = dbName;
            Query["EditionName"] = "FZNetII97";
            Query["LoginId"] = "00001";
            Query["LoginName"] = "admin";
            Query["ZTCode"] = "001";
            Query["PassWord"] = "pw";
            // Starts with an empty POST, so actions that read HttpContext.Current never find it
            // null.
            UploadFile(null, null);
        }

        /// <summary>
        /// Sets the web-forms HttpContext.Current that some actions read: a POST carrying one file
        /// (none when fileName is null), with Server.MapPath mapping into the site folder.
        /// </summary>
        public void UploadFile(string fileName, byte[] data)
        {
            // Set before the HttpContext is built, so the application paths the runtime reads from
            // the AppDomain point at SiteDir.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", SiteDir);
            // This replaces whatever context the constructor or an earlier call set.
            HttpContext.Current = new HttpContext(new SiteWorkerRequest(SiteDir, fileName, data));
        }

        /// <summary>A controller of type T set up on this request.</summary>
        public T Controller<T>() where T : Controller, new()
        {
            T controller = new T();
            RouteData route = new RouteData();
            // The controller name comes from the class name, e.g. HomeController gives "Home".
            // Every "Controller" in the name is removed.
            route.Values["controller"] = typeof(T).Name.Replace("Controller", "");
            controller.ControllerContext = new ControllerContext(this, route, controller);
            return controller;
        }

        /// <summary>
        /// A new wrapper is made on each access, but all wrappers sit over the same collections.
        /// Session values therefore survive across controllers made from one request.
        /// </summary>
        public override HttpRequestBase Request { get { return new AdminHttpRequest(this); } }
        public override HttpSessionStateBase Session { get { return new AdminSession(session); } }
        public override HttpServerUtilityBase Server { get { return new AdminServer(SiteDir); } }

        private class AdminHttpRequest : HttpRequestBase
        {
            private readonly AdminRequest r;
            public AdminHttpRequest(AdminRequest r) { this.r = r; }
            public override NameValueCollection QueryString { get { return r.Query; } }
            public override NameValueCollection Form { get { return r.Form; } }
            /// <summary>
            /// The query string wins: a form value is seen only when the query lacks that key.
            /// </summary>
            public override string this[string key] { get { return r.Query[key] ?? r.Form[key]; } }
            /// <summary>
            /// A new stream is made on each read, so the body can be read again from the start.
            /// </summary>
            public override Stream InputStream { get { return new MemoryStream(Encoding.UTF8.GetBytes(r.Body)); } }
        }

        private class AdminSession : HttpSessionStateBase
        {
            private readonly Dictionary<string, object> values;
            public AdminSession(Dictionary<string, object> values) { this.values = values; }
            public override object this[string name]
            {
                // A missing key gives null rather than throwing.
                get { object v; return values.TryGetValue(name, out v) ? v : null; }
                set { values[name] = value; }
            }
        }

        private class AdminServer : HttpServerUtilityBase
        {
            private readonly string dir;
            public AdminServer(string dir) { this.dir = dir; }
            public override string MapPath(string path)
            {
                // "~/UserData/a.jpg" maps to SiteDir/UserData/a.jpg. "../" pieces are dropped
                // before joining.
                return Path.Combine(dir, path.TrimStart('~', '/').Replace("../", ""));
            }
        }

        /// <summary>A request in the site folder: a multipart POST of one file, or an empty POST.</summary>
        private class SiteWorkerRequest : HttpWorkerRequest
        {
            private readonly byte[] body;
            private readonly string dir;
            public SiteWorkerRequest(string dir, string fileName, byte[] data)
            {
                this.dir = dir;
                if (fileName == null)
                {
                    body = new byte[0];
                    return;
                }
                // The boundary "B" must match the one in the Content-Type header below. The part
                // is always named "file" and typed image/png, whatever the file name.
                byte[] head = Encoding.UTF8.GetBytes("--B\r\nContent-Disposition: form-data; name=\"file\"; filename=\"" + fileName + "\"\r\nContent-Type: image/png\r\n\r\n");
                body = head.Concat(data).Concat(Encoding.UTF8.GetBytes("\r\n--B--\r\n")).ToArray();
            }
            /// <summary>
            /// Headers other than these two read as absent.
            /// </summary>
            public override string GetKnownRequestHeader(int index) { return index == HeaderContentType ? "multipart/form-data; boundary=B" : index == HeaderContentLength ? body.Length.ToString() : null; }
            public override byte[] GetPreloadedEntityBody() { return body; }
            /// <summary>
            /// The whole body is preloaded, so the runtime never asks for more bytes.
            /// </summary>
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }
            public override string GetHttpVerbName() { return "POST"; }
            /// <summary>
            /// Fixed path of the uploader action, used for the file and raw URL too.
            /// </summary>
            public override string GetUriPath() { return "/Uploader/ImagesUploader"; }
            public override string GetQueryString() { return ""; }
            public override string GetRawUrl() { return GetUriPath(); }
            public override string GetHttpVersion() { return "HTTP/1.1"; }
            public override string GetRemoteAddress() { return "127.0.0.1"; }
            public override int GetRemotePort() { return 0; }
            public override string GetLocalAddress() { return "127.0.0.1"; }
            public override int GetLocalPort() { return 80; }
            public override void SendStatus(int statusCode, string statusDescription) { }
            public override void SendKnownResponseHeader(int index, string value) { }
            public override void SendUnknownResponseHeader(string name, string value) { }
            public override void SendResponseFromMemory(byte[] data, int length) { }
            public override void SendResponseFromFile(string filename, long offset, long length) { }
            public override void SendResponseFromFile(IntPtr handle, long offset, long length) { }
            public override void FlushResponse(bool finalFlush) { }
            public override void EndOfRequest() { }
            public override string GetFilePath() { return GetUriPath(); }
            public override string GetAppPath() { return "/"; }
            public override string GetAppPathTranslated() { return dir; }
            public override string MapPath(string virtualPath) { return Path.Combine(dir, virtualPath.TrimStart('/')); }
        }
    }
}
