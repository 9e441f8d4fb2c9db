/*
 * Returns the current request's UserHostAddress; this throws outside a request, where
 * HttpContext.Current is null.
 */
using System.Web;

namespace Com.ZenmeTro.Infrastructure.Utility
{
    public static class GetClientIP
    {
        /// <summary>
        /// 当前请求的客户端IP
        /// </summary>
        public static string WebClientIP
        {
            get { return HttpContext.Current.Request.UserHostAddress; }
        }
    }
}
