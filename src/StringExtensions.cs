using System.Text.RegularExpressions;

namespace Com.ZenmeTro.M.WebStore
{
    public static class StringExtensions
    {
        /// <summary>
        /// 去掉首尾空白，中间的连续空白合为一个空格
        /// </summary>
        public static string TrimWhiteSpace(this string text)
        {
            return Regex.Replace(text, @"\s+", " ").Trim();
        }
    }
}
