using System;
using System.Text.RegularExpressions;

namespace Com.ZenmeTro.M.WebStore.App_Start
{
    public static class Common
    {
        public static string ReplaceHtmlTag(string html, int length = 0)
        {
            // Drops anything between angle brackets, e.g. "<b>Acid</b>" becomes "Acid".
            string strText = Regex.Replace(html, "<[^>]+>", "");
            // Also drops entities rather than decoding them, e.g. "A&amp;B" becomes "AB".
            strText = Regex.Replace(strText, "&[^;]+;", "");

            // A length of 0 or less means no truncation; otherwise the stripped text is cut to at
            // most length characters.
            if (length > 0 && strText.Length > length)
                return strText.Substring(0, length);
            return strText;
        }
    }
}
