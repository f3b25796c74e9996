/*
 * Static helpers for ASP.NET code: reading a request parameter as an HTML-encoded, filtered or raw
 * string, building an application-rooted URL from a relative one, looking up a key in an
 * appSettings-shaped .config file, and sending UTF-8 GET or POST requests that return the response
 * body as a string. The parameter readers and ResolveUrl need the ASP.NET runtime
 * (HttpContext.Current, HttpRuntime). The overloads without headers or cookies pass null down to
 * the full versions. Every HTTP call also resets the process-wide ServicePointManager protocol
 * list.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace BaseUtilsNew
{
    /// <summary>
    /// Inside this namespace the class name hides System.Net.WebRequest, so the HTTP methods create
    /// requests through the fully qualified name.
    /// </summary>
    public static class WebRequest
    {
        #region 得到提交的值统一处理
        /// <summary>
        /// 取得传过来的值后统一处理
        /// </summary>
        /// <param name="request"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetRequestParam(HttpRequest request, string key)
        {
            // Only the "GET" verb reads the query string; any other verb reads the posted form. A
            // missing key becomes "" rather than null.
            string value = "";
            //判断是Post提交还是Get提交
            if (request.RequestType.ToUpper() == "GET")
            {
                value = request.QueryString[key] == null ? "" : request.QueryString[key];
            }
            else
            {
                value = request.Form[key] == null ? "" : request.Form[key];
            }
            // HTML-encoded, so "<b>" comes back as "&lt;b&gt;"; callers needing the raw value must
            // decode it.
            value = HttpUtility.HtmlEncode(value);

            return value;
        }

        /// <summary>
        /// 取得传过来的值后统一处理  使用默认的下拉进行替换
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetRequestParam(string key)
        {
            // Defaults to FormatType.Encode, so the one-argument call gives the same HTML-encoded
            // text as the HttpRequest overload.
            return GetRequestParam(key, FormatType.Encode);
        }

        /// <summary>
        /// 取得传过来的值后统一处理  后面进行替换
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetRequestParam(string key, FormatType formatType)
        {
            string value = "";
            // Request[key] looks through query string, form, cookies and server variables in that
            // order, so the first source holding the key wins whatever the verb.
            value = HttpContext.Current.Request[key] == null ? "" : HttpContext.Current.Request[key];
            // Encode turns "<b>" into "&lt;b&gt;"; Replace passes the raw value to
            // StringExt.StrNoHtml instead; None, like any value outside the enum, returns it
            // untouched.
            switch (formatType)
            {
                case FormatType.Encode://直接进行编码转换
                    value = HttpUtility.HtmlEncode(value);
                    break;
                case FormatType.Replace://进行跨站字符去除
                    value = StringExt.StrNoHtml(value);
                    break;
                case FormatType.None://无转换
                    break;
            }
            return value;
        }
        #endregion

        /// <summary>
        /// Turns a relative path into one rooted at the application's virtual path. With the app at
        /// "/shop", "~/img\\a.gif?x=\\" becomes "/shop/img/a.gif?x=\\".
        /// </summary>
        public static string ResolveUrl(string relativeUrl)
        {
            if (relativeUrl == null)
                return "";
            // Null gives "", while empty, "/..." and "\..." paths come back unchanged.
            if (relativeUrl.Length == 0 || relativeUrl[0] == '/' || relativeUrl[0] == '\\')
                return relativeUrl;
            int schemeIndex = relativeUrl.IndexOf("://", StringComparison.Ordinal);
            if (schemeIndex != -1)
            {
                int queryIndex = relativeUrl.IndexOf('?');
                if (queryIndex == -1 || queryIndex > schemeIndex)
                {
                    return relativeUrl;
                }
            }
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(System.Web.HttpRuntime.AppDomainAppVirtualPath);
            // Makes sure exactly one '/' separates the virtual path from what follows, whether or
            // not that path ends in one.
            if (stringBuilder.Length == 0 || stringBuilder[stringBuilder.Length - 1] != '/')
            {
                stringBuilder.Append('/');
            }
            var inQuery = false;
            bool lastWasSlash;
            // A leading "~/" or "~\" is dropped, and marking the last character as a slash makes
            // any further leading slashes collapse as well.
            if (relativeUrl.Length > 1 && relativeUrl[0] == '~' && (relativeUrl[1] == '/' || relativeUrl[1] == '\\'))
            {
                relativeUrl = relativeUrl.Substring(2);
                lastWasSlash = true;
            }
            else
            {
                lastWasSlash = false;
            }
            // Before the first '?', each run of '/' or '\' becomes a single '/'; from the '?' on,
            // characters are copied unchanged.
            for (var i = 0; i < relativeUrl.Length; i++)
            {
                var c = relativeUrl[i];
                if (!inQuery)
                {
                    if (c == '?')
                    {
                        inQuery = true;
                    }
                    else
                    {
                        if (c == '/' || c == '\\')
                        {
                            if (lastWasSlash)
                            {
                                continue;
                            }
                            stringBuilder.Append('/');
                            lastWasSlash = true;
                            continue;
                        }
                        if (lastWasSlash)
                        {
                            lastWasSlash = false;
                        }
                    }
                }
                stringBuilder.Append(c);
            }
            return stringBuilder.ToString();
        }
        /// <summary>
        /// 获取公共配置文件信息
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetConfig(string key, string filename = "settings")
        {
            // <filename>.config in the application's base folder, shaped as appSettings.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, filename + ".config");
            // A missing file gives "" instead of an error; malformed XML still throws from Load.
            if (!File.Exists(path))
                return "";
            // Only direct "add" children of the root are searched, the key is compared
            // case-sensitively, and the first match wins.
            XElement add = XDocument.Load(path).Root.Elements("add").FirstOrDefault(e => (string)e.Attribute("key") == key);
            // A missing element and a missing value attribute both give "".
            return add == null ? "" : (string)add.Attribute("value") ?? "";
        }

        #region Http Post请求
        /// <summary>
        /// Http Post请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        public static string HttpPost(string url, string body)
        {
            return HttpPost(url, body, null, null);
        }

        /// <summary>
        /// Http Post请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        public static string HttpPost(string url, string body, WebHeaderCollection webHeaderCollection, CookieContainer cookieContainer)
        {
            try
            {
                //设置参数
                Encoding encoding = Encoding.UTF8;
                // This setting is process-wide, so it applies to every later connection in the
                // AppDomain, not just this request.
                System.Net.ServicePointManager.SecurityProtocol =
   System.Net.SecurityProtocolType.Tls |
   System.Net.SecurityProtocolType.Tls11 |
   System.Net.SecurityProtocolType.Tls12;
                HttpWebRequest request = (HttpWebRequest)System.Net.WebRequest.Create(url);
                request.Method = "POST";
                if (webHeaderCollection != null && webHeaderCollection.Count > 0)
                {
                    // Assigning Headers replaces the request's whole header collection with the
                    // one supplied.
                    request.Headers = webHeaderCollection;
                }
                if (cookieContainer != null)
                {
                    // Also an empty container, so cookies the server sets in its response are
                    // captured into it.
                    request.CookieContainer = cookieContainer;
                }
                // ContentLength must count bytes, not characters: "中" is one character but three
                // UTF-8 bytes.
                byte[] buffer = encoding.GetBytes(body);
                request.ContentLength = buffer.Length;
                // No Content-Type is set; the response is only disposed through the reader.
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(buffer, 0, buffer.Length);
                }
                //获取Response
                HttpWebResponse res = (HttpWebResponse)request.GetResponse();
                // The body is always decoded as UTF-8, whatever charset the server declares.
                using (StreamReader sr = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
                {
                    return sr.ReadToEnd();
                }

            }
            catch (Exception ex)
            {
                // Errors reach the caller, including the WebException that GetResponse throws for
                // 4xx and 5xx status codes.
                throw ex;
            }
            finally
            {
            }
        }

        #endregion

        #region Http Get请求
        /// <summary>
        /// Http Get请求
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns> 
        public static string HttpGet(string url)
        {
            return HttpGet(url, null, null);
        }
        /// <summary>
        /// Http Get请求
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns> 
        public static string HttpGet(string url, WebHeaderCollection webHeaderCollection, CookieContainer cookieContainer)
        {
            try
            {
                //设置参数
                System.Net.ServicePointManager.SecurityProtocol =
   System.Net.SecurityProtocolType.Tls |
   System.Net.SecurityProtocolType.Tls11 |
   System.Net.SecurityProtocolType.Tls12;
                HttpWebRequest request = (HttpWebRequest)System.Net.WebRequest.Create(url);
                request.Method = "GET";
                // The Referer is the local machine's host name, not a URL.
                request.Referer = System.Net.Dns.GetHostName();
                if (webHeaderCollection != null && webHeaderCollection.Count > 0)
                {
                    // A supplied collection replaces the headers wholesale, including the Referer
                    // set just above.
                    request.Headers = webHeaderCollection;
                }
                if (cookieContainer != null)
                {
                    request.CookieContainer = cookieContainer;
                }
               
                //获取Response
                HttpWebResponse res = (HttpWebResponse)request.GetResponse();
                using (StreamReader sr = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
                {
                    return sr.ReadToEnd();
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }
        #endregion
    }
}
