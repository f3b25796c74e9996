using System.Text.RegularExpressions;

namespace BaseUtilsNew
{
    /// <summary>
    /// 字符串扩展
    /// </summary>
    public static class StringExt
    {
        /// <summary>
        /// 去除字符串中的HTML标签(过滤跨站的代码)
        /// </summary>
        /// <param name="str">内容源</param>
        /// <returns>去除标签后的文本</returns>
        public static string StrNoHtml(string str)
        {
            return Regex.Replace(str, @"<[^>]*>", "");
        }
    }
}
