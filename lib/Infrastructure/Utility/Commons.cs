/*
 * Builds a link key as the uppercase hex MD5 of user, a pipe and value in UTF-8: 32 characters
 * with no dashes.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Com.ZenmeTro.Infrastructure.Utility
{
    public static class Commons
    {
        /// <summary>
        /// 链接密匙：会员名与值的MD5，只有该会员能打开其链接
        /// </summary>
        public static string GetUrlPassKey(string user, string value)
        {
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(user + "|" + value))).Replace("-", "");
            }
        }
    }
}
