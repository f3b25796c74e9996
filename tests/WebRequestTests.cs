/*
 * Runs WebRequest against hand-built ASP.NET requests and a real local HTTP server.
 * GetRequestParam reads the query of a GET and the form of a POST, and on HttpContext.Current it
 * applies each FormatType. ResolveUrl and GetConfig are checked on plain inputs and on a settings
 * file written beside the test assembly. HttpGet and HttpPost go through Exchange, which opens a
 * one-shot HttpListener on a free loopback port, answers once and reports what arrived.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Web.Hosting;
using Xunit;

namespace BaseUtilsNew.Tests
{
    public class WebRequestTests
    {
        /// <summary>
        /// A form POST, as IIS would hand it to ASP.NET.
        /// </summary>
        class PostWorkerRequest : SimpleWorkerRequest
        {
            /// <summary>
            /// The form body as UTF-8 bytes, so Content-Length counts bytes, not characters.
            /// </summary>
            readonly byte[] body;

            public PostWorkerRequest(string body) : base("/", Path.GetTempPath(), "p.aspx", "", TextWriter.Null)
            {
                this.body = Encoding.UTF8.GetBytes(body);
            }

            /// <summary>
            /// Reporting POST makes ASP.NET read the form fields from the body, not from the query.
            /// </summary>
            public override string GetHttpVerbName() { return "POST"; }

            public override string GetKnownRequestHeader(int index)
            {
                // Without this content type ASP.NET would not parse the body into Request.Form.
                if (index == HeaderContentType)
                    return "application/x-www-form-urlencoded";
                // For "name=Tom+%26+Co&age=3" this is "21", the byte count of the ASCII body.
                return index == HeaderContentLength ? body.Length.ToString() : base.GetKnownRequestHeader(index);
            }

            public override byte[] GetPreloadedEntityBody() { return body; }

            /// <summary>
            /// The whole body is preloaded, so ASP.NET needs no further reads of the entity body.
            /// </summary>
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        }

        [Fact]
        public void GetRequestParamReadsQueryOnGetAndFormOnPost()
        {
            HttpRequest get = new HttpRequest("", "http://localhost/p.aspx", "name=Tom%26Jerry");
            // %26 decodes to &, and the default format HTML-encodes it to &amp;. A missing key
            // gives "", not null.
            Assert.Equal("Tom&amp;Jerry", WebRequest.GetRequestParam(get, "name"));
            Assert.Equal("", WebRequest.GetRequestParam(get, "age"));
            HttpRequest post = new HttpContext(new PostWorkerRequest("name=Tom+%26+Co&age=3")).Request;
            // In the form body + decodes to a space.
            Assert.Equal("Tom &amp; Co", WebRequest.GetRequestParam(post, "name"));
            Assert.Equal("", WebRequest.GetRequestParam(post, "city"));
        }

        [Fact]
        public void GetRequestParamFormatsTheCurrentRequest()
        {
            // An opening tag such as <b> would be refused by ASP.NET's request validation before it is read.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/p.aspx", "name=Tom</b> %26 Co"), new HttpResponse(TextWriter.Null));
            // Default format HTML-encodes the markup, Replace drops the tag, and None returns the
            // decoded value untouched.
            Assert.Equal("Tom&lt;/b&gt; &amp; Co", WebRequest.GetRequestParam("name"));
            Assert.Equal("Tom & Co", WebRequest.GetRequestParam("name", FormatType.Replace));
            Assert.Equal("Tom</b> & Co", WebRequest.GetRequestParam("name", FormatType.None));
            Assert.Equal("", WebRequest.GetRequestParam("age", FormatType.None));
            // Only the tags go; the text between them stays.
            Assert.Equal("alert(1)", StringExt.StrNoHtml("<script>alert(1)</script>"));
            // Clearing the context keeps this request from leaking into other tests.
            HttpContext.Current = null;
        }

        [Fact]
        public void ResolveUrlRootsAppRelativePaths()
        {
            // ~ becomes the application root / and doubled slashes collapse, but only in the path,
            // not in the query.
            Assert.Equal("/x/y?q=a//b", WebRequest.ResolveUrl("~/x//y?q=a//b"));
            Assert.Equal("/a/b", WebRequest.ResolveUrl("/a/b"));
            Assert.Equal("http://h/a", WebRequest.ResolveUrl("http://h/a"));
            Assert.Equal("", WebRequest.ResolveUrl(null));
        }

        [Fact]
        public void GetConfigReadsTheSettingsFile()
        {
            // The second argument of GetConfig names this file without its .config extension.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testsettings.config"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><appSettings><add key=\"SiteName\" value=\"Demo\" /><add key=\"Port\" value=\"80\" /></appSettings>");
            Assert.Equal("Demo", WebRequest.GetConfig("SiteName", "testsettings"));
            Assert.Equal("80", WebRequest.GetConfig("Port", "testsettings"));
            Assert.Equal("", WebRequest.GetConfig("Missing", "testsettings"));
            // A missing settings file gives "" like a missing key.
            Assert.Equal("", WebRequest.GetConfig("SiteName", "nosuchsettings"));
        }

        static int FreePort()
        {
            // Port 0 makes the OS pick an unused port, which is read back and released.
            TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            return port;
        }

        /// <summary>
        /// Serves one request on 127.0.0.1 and returns what it saw: method, path, X-Token header and body.
        /// </summary>
        static string Exchange(Func<string, string> call)
        {
            // HttpListener prefixes must end with a slash.
            string prefix = "http://127.0.0.1:" + FreePort() + "/";
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                // The continuation runs when the single request arrives. It replies with a UTF-8
                // body and one cookie, and it reports method, path, X-Token and body.
                Task<string> seen = listener.GetContextAsync().ContinueWith(t =>
                {
                    HttpListenerContext c = t.Result;
                    string body = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    byte[] reply = Encoding.UTF8.GetBytes("好 ok");
                    c.Response.Headers.Add("Set-Cookie", "sid=s1; path=/");
                    c.Response.OutputStream.Write(reply, 0, reply.Length);
                    // Closing the response sends it, so the client call can return.
                    c.Response.Close();
                    return c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath + " " + c.Request.Headers["X-Token"] + " " + body;
                });
                Assert.Equal("好 ok", call(prefix + "api/item"));
                // Waits for the server side to finish before the listener is disposed.
                return seen.Result;
            }
        }

        [Fact]
        public void HttpGetAndPostReachTheServer()
        {
            WebHeaderCollection headers = new WebHeaderCollection { { "X-Token", "t1" } };
            // A GET has no body, so the report ends in a space.
            Assert.Equal("GET /api/item t1 ", Exchange(url => WebRequest.HttpGet(url, headers, null)));
            Assert.Equal("POST /api/item t1 名=张三", Exchange(url => WebRequest.HttpPost(url, "名=张三", headers, null)));
            // Without headers X-Token is null and adds nothing, which leaves two spaces.
            Assert.Equal("POST /api/item  a=1", Exchange(url => WebRequest.HttpPost(url, "a=1")));
            // An empty container catches the cookies that the response sets.
            CookieContainer cookies = new CookieContainer();
            Exchange(url => WebRequest.HttpPost(url, "a=1", null, cookies));
            // The Set-Cookie from the reply lands in the container as its one cookie.
            Assert.Equal(1, cookies.Count);
            // Nothing listens on a fresh free port, so the refused connection surfaces as
            // WebException.
            Assert.Throws<WebException>(() => WebRequest.HttpGet("http://127.0.0.1:" + FreePort() + "/"));
        }
    }
}
