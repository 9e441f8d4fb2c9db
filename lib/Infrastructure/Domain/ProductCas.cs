/*
 * Checks and normalises CAS numbers. IsCas needs the pattern to match and the check digit to
 * agree, while ConvertToCas only reshapes a matching string and does not test its check digit.
 */
using System.Text.RegularExpressions;

namespace Com.ZenmeTro.Infrastructure.Domain
{
    /// <summary>
    /// CAS 号：2-7 位数字-2 位数字-1 位校验码
    /// </summary>
    public static class ProductCas
    {
        /// <summary>
        /// The hyphens are optional and the pattern is anchored, so "64175" is read as 64-17-5.
        /// Group 1 takes 2 to 7 digits, group 2 takes 2 digits and group 3 takes the check digit.
        /// </summary>
        private static readonly Regex CasRegex = new Regex(@"^(\d{2,7})-?(\d{2})-?(\d)$");

        /// <summary>
        /// 是否有效的 CAS 号（格式与校验位）
        /// </summary>
        public static bool IsCas(string cas)
        {
            if (string.IsNullOrEmpty(cas))
            {
                return false;
            }
            // Surrounding whitespace is ignored before matching.
            Match m = CasRegex.Match(cas.Trim());
            if (!m.Success)
            {
                return false;
            }
            string digits = m.Groups[1].Value + m.Groups[2].Value;
            int sum = 0;
            for (int i = 0; i < digits.Length; i++)
            {
                // Digits are weighted 1, 2, 3 and so on from the right. For 64-17-5 the digits are
                // 6417, which gives 7×1 + 1×2 + 4×3 + 6×4 = 45.
                sum += (digits[digits.Length - 1 - i] - '0') * (i + 1);
            }
            // The check digit must equal the sum mod 10. For the example, 45 mod 10 is 5, which
            // matches the final 5.
            return sum % 10 == m.Groups[3].Value[0] - '0';
        }

        /// <summary>
        /// 转成标准格式 xxx-xx-x（不是 CAS 号时原样去空白返回）
        /// </summary>
        public static string ConvertToCas(string cas)
        {
            Match m = CasRegex.Match((cas ?? "").Trim());
            // A null input gives an empty string. A string that does not match is returned
            // trimmed, and the check digit is not verified here.
            return m.Success ? m.Groups[1].Value + "-" + m.Groups[2].Value + "-" + m.Groups[3].Value : (cas ?? "").Trim();
        }
    }
}
