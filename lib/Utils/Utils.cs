/*
 * Helpers that turn possibly absent values into strings, where null and DBNull become an empty
 * string so results can be used without checks.
 */
using System.Data;
using System.Web;
using System;

namespace Com.ZenmeTro.Utils
{
    public static class Utils
    {
        /// <summary>
        /// 转为字符串，null/DBNull为空字符串
        /// </summary>
        public static string GetString(object value)
        {
            return value == null || value == DBNull.Value ? string.Empty : value.ToString();
        }

        /// <summary>
        /// 取行中某列的字符串值，列不存在时为空字符串
        /// </summary>
        public static string GetString(DataRow row, string column)
        {
            // A missing column gives an empty string instead of the ArgumentException the DataRow
            // indexer throws.
            return row.Table.Columns.Contains(column) ? GetString(row[column]) : string.Empty;
        }

        /// <summary>
        /// 取请求参数（表单或查询串），没有时为空字符串
        /// </summary>
        public static string GetRequest(HttpRequestBase request, string key)
        {
            // The request indexer looks in the query string, form, cookies and server variables,
            // in that order.
            return GetString(request[key]);
        }

        /// <summary>
        /// 对字符串做URL转义（同JavaScript escape的用途）
        /// </summary>
        public static string Escape(string value)
        {
            // Null becomes empty; for example "a b&c" gives "a%20b%26c".
            return Uri.EscapeDataString(value ?? string.Empty);
        }
    }
}
