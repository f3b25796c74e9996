using System;
using System.Text.RegularExpressions;
using System.Web;

namespace BaseUtilsNew
{

    /// <summary>
    /// e网通工具类
    /// </summary>
    public class EwebUtils
    {
        /// <summary>
        /// 将e网通指定样式文件中的文件路径 地址换成测试用
        /// </summary>
        /// <param name="oStr">内容源</param>
        /// <param name="ip">e网通地址</param>
        /// <param name="addStr">需要替换的的文件夹名 如：/dlzw/SCPZ/image/*.gif 则此处添加"SCPZ"</param>
        /// <returns></returns>
        public static string EwebIpToTab(string oStr, string ip, string addStr)
        {
            // ip and addStr go into the pattern unescaped, so regex metacharacters in them (such
            // as the dots of an IP) match as patterns; "src?" lets "sr=" match too, and "[^\s>]*?"
            // keeps the match inside one attribute value.
            Regex re = new Regex(@"(src?=[^\s>]*?" + ip + "/" + addStr + "?/)", RegexOptions.IgnoreCase);
            // Every match is rewritten to the literal host placeholder "[$]", so EwebTabToIp can
            // later put a real address back.
            return re.Replace(oStr, "src=\"http://[$]/" + addStr + "/");
        }
        /// <summary>
        /// 将指定样式文件中的文件路径 地址换成e网通目录下
        /// </summary>
        /// <param name="oStr">内容源</param>
        /// <param name="ip">需要转换到e网通地址</param>
        /// <param name="addStr">转到e网通所需要的上层目录 包括E网通专用的ewebeditor目录</param>
        /// <returns></returns>
        public static string EwebTabToIp(string oStr, string ip, string addStr)
        {

            if (!ip.Contains("http://"))
            {
                ip = "http://" + ip;
            }
            // Any path ending in /addStr/ matches whatever host precedes it, including the "[$]"
            // placeholder written by EwebIpToTab.
            Regex re = new Regex(@"(src?=[^\s>]*?/" + addStr + "?/)", RegexOptions.IgnoreCase);
            return re.Replace(oStr, "src=\"" + ip + "/" + addStr + "/");


        }
    }
}
