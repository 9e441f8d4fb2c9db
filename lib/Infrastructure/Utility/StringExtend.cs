/*
 * String helpers for trimming and HTML encoding.
 */
using System.Text.RegularExpressions;
using System.Web;

namespace Com.ZenmeTro.Infrastructure.Utility
{
    /// <summary>
    /// 字符串扩展
    /// </summary>
    public static class StringExtend
    {
        /// <summary>
        /// 去掉首尾空白（含全角空格），null 返回 null
        /// </summary>
        public static string TrimWhiteSpace(this string value)
        {
            if (value == null)
            {
                return null;
            }
            // Trims ordinary whitespace, then ideographic and no-break spaces, then whitespace
            // again, so spaces mixed in any order at either end are removed.
            return value.Trim().Trim('\u3000', '\u00a0').Trim();
        }

        /// <summary>
        /// 内容编码（html）
        /// </summary>
        public static string ContentEncode(string value)
        {
            // Null and empty input come back unchanged, so null stays null.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            return HttpUtility.HtmlEncode(value);
        }
    }
}
