using System.Web;

namespace BaseUtilsNew
{
    /// <summary>
    /// 提交参数类型
    /// </summary>
    public enum FormatType
    {
        /// <summary>
        /// HTML-encodes the value, for example "&lt;" becomes "&amp;lt;".
        /// </summary>
        Encode,//进行Encode替换
        /// <summary>
        /// Filtered through StringExt.StrNoHtml.
        /// </summary>
        Replace,//进行替换替换(过滤跨站的代码)
        None//不进行替换
    }
}
