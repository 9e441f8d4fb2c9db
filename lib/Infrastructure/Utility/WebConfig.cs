/*
 * Reads inquiry mail rate settings from appSettings. A missing or non-numeric value falls back to
 * the coded default; for example, an absent MaximumDaily gives 5.
 */
using System.Configuration;

namespace Com.ZenmeTro.Infrastructure.Utility
{
    /// <summary>
    /// 给供应商发询价邮件的频率设置（appSettings，缺省值如下）
    /// </summary>
    public static class WebConfig
    {
        public static int IntervalDays { get { return Get("IntervalDays", 1); } }
        public static int MaximumDaily { get { return Get("MaximumDaily", 5); } }
        public static int ResetDays { get { return Get("ResetDays", 30); } }
        public static int MaximumNumber { get { return Get("MaximumNumber", 50); } }
        /// <summary>
        /// "admin" is used only when the key is absent; an empty value is returned as empty.
        /// </summary>
        public static string FromUserName { get { return ConfigurationManager.AppSettings["FromUserName"] ?? "admin"; } }

        private static int Get(string name, int value)
        {
            int result;
            return int.TryParse(ConfigurationManager.AppSettings[name], out result) ? result : value;
        }
    }
}
