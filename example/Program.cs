// The HttpContext built here stands in for the request that ASP.NET hands a page.
using System;
using System.IO;
using System.Web;
using BaseUtilsNew;

namespace BaseUtilsNew.Example
{
    /// <summary>
    /// 示例对象
    /// </summary>
    public class Item
    {
        public string Title;
        public int Count;
    }

    class Program
    {
        static void Main(string[] args)
        {
            string query = args.Length > 0 ? args[0] : "name=Tom</b> %26 Co";
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/page.aspx", query), new HttpResponse(TextWriter.Null));
            foreach (FormatType formatType in Enum.GetValues(typeof(FormatType)))
            {
                Console.WriteLine("GetRequestParam(name, " + formatType + "): " + WebRequest.GetRequestParam("name", formatType));
            }
            Console.WriteLine("ResolveUrl(~/images//a.gif): " + WebRequest.ResolveUrl("~/images//a.gif"));
            Console.WriteLine("GetConfig(SiteName): " + WebRequest.GetConfig("SiteName"));
            // The request ends here; Mono's configuration (read by XmlSerializer) needs a real one while it is current.
            HttpContext.Current = null;

            string content = "<img src=\"http://eweb.local/SCPZ/image/a.gif\">";
            string tab = EwebUtils.EwebIpToTab(content, "eweb.local", "SCPZ");
            Console.WriteLine("EwebIpToTab: " + tab);
            Console.WriteLine("EwebTabToIp: " + EwebUtils.EwebTabToIp(tab, "www.example.com", "SCPZ"));

            string xml = XMLHelper.Serialize(new Item { Title = "张三", Count = 2 });
            Console.WriteLine("Serialize: " + xml);
            Item item = (Item)XMLHelper.Deserialize(xml, typeof(Item));
            Console.WriteLine("Deserialize: " + item.Title + " x" + item.Count);
        }
    }
}
