/*
 * Extension helpers over ASP.NET requests and cookies. They read the first host label, and they
 * write and expire cookies scoped to the parent domain unless the site root is a local address.
 * They also read a value from the URL or a cookie, and find the client IP from proxy headers. The
 * IP helpers, the URL-or-cookie helper and the domain rule read HttpContext.Current rather than
 * the object they extend, so they only work where that context is set.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;

namespace Com.ZenmeTro.M.WebStore
{
    public static class HttpContextExtensions
    {
        public static string GetServerHostHeader(this HttpRequestBase request)
        {
            // HTTP_HOST must be present. The result is the first dot-separated label, so
            // m.example.com gives m, while a dotless host such as localhost:8080 is returned
            // whole.
            var host = request.ServerVariables["HTTP_HOST"].ToLower();
            var hosts = host.Split('.');
            return hosts[0];
        }
        #region HttpCookie Extension Methods

        public static void Expired(this HttpCookieCollection cookies, string name)
        {
            // The cookie is taken from the current request, not from the collection passed in, and
            // nothing happens when the browser did not send it.
            var reqCookie = HttpContext.Current.Request.Cookies[name];
            if (reqCookie == null)
                return;
            var url = ConstStringCollection.STRING_PAGEURL_ROOT;
            if (!url.Contains("localhost") && !url.Contains("127.0.0.1") && !url.Contains("192.168."))
            {
                var hostDomain = HttpContext.Current.Request.Url.Host;
                // Keeps everything from the first dot onward, so m.example.com gives .example.com
                // and the cookie covers sibling subdomains. A host with no dot makes IndexOf
                // return -1, and Substring then throws.
                reqCookie.Domain = hostDomain.Substring(hostDomain.IndexOf(".",StringComparison.Ordinal));
            }
            reqCookie.HttpOnly = true;
            reqCookie.Values.Clear();
            // A past expiry date tells the browser to delete the cookie, and the values are
            // cleared so none are echoed back.
            reqCookie.Expires = DateTime.Now.AddDays(-1);
            cookies.Add(reqCookie);
        }
        /// <summary>
        /// 默认添加的Cookie的有效期是关闭时有效
        /// </summary>
        /// <param name="cookies"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="expires"></param>
        public static void Add(this HttpCookieCollection cookies, string name, string value, DateTime? expires = null)
        {
            // With no expiry the cookie is a session cookie that lasts until the browser closes.
            // HttpOnly is always set, which hides the cookie from page script.
            var cookie = new HttpCookie(name, value) { HttpOnly = true };
            var url = ConstStringCollection.STRING_PAGEURL_ROOT;
            if (!url.Contains("localhost") && !url.Contains("127.0.0.1") && !url.Contains("192.168."))
            {
                var hostDomain = HttpContext.Current.Request.Url.Host;
                cookie.Domain = hostDomain.Substring(hostDomain.IndexOf(".", StringComparison.Ordinal));
            }
            if (expires.HasValue)
                cookie.Expires = expires.Value;
            // This resolves to the collection's own Add(HttpCookie), because instance methods win
            // over extension methods, so it does not recurse. Add does not replace an existing
            // cookie of the same name; Set does.
            cookies.Add(cookie);
        }
        /// <summary>
        /// 默认添加的Cookie的有效期是关闭时有效
        /// </summary>
        /// <param name="cookies"></param>
        /// <param name="cookie"></param>
        /// <param name="expires"></param>
        public static void Add(this HttpCookieCollection cookies, HttpCookie cookie, DateTime? expires = null)
        {
            // Changes the caller's cookie object: HttpOnly is forced on and the domain may be
            // overwritten with the parent domain.
            cookie.HttpOnly = true;
            var url = ConstStringCollection.STRING_PAGEURL_ROOT;
            if (!url.Contains("localhost") && !url.Contains("127.0.0.1") && !url.Contains("192.168."))
            {
                var hostDomain = HttpContext.Current.Request.Url.Host;
                cookie.Domain = hostDomain.Substring(hostDomain.IndexOf(".", StringComparison.Ordinal));
            }
            if (expires.HasValue)
                cookie.Expires = expires.Value;
            cookies.Add(cookie);
        }

        /// <summary>
        /// Defaults to HttpOnly. Unlike Add, neither Set overload applies the parent-domain rule,
        /// so the cookie stays scoped to the current host.
        /// </summary>
        public static void Set(this HttpCookieCollection cookies, string name, string value, DateTime? expires = null)
        {
            cookies.Set(name, value, true, expires);
        }
        public static void Set(this HttpCookieCollection cookies, string name, string value, bool httpOnly, DateTime? expires = null)
        {
            var cookie = new HttpCookie(name, value)
            {
                HttpOnly = httpOnly
            };
            if (expires.HasValue)
                 cookie.Expires = expires.Value;
            // The instance Set replaces any cookie of the same name already in the collection.
            cookies.Set(cookie);
        }

        /// <summary>
        /// Returns null when no cookie of that name exists.
        /// </summary>
        public static string GetCookieValue(this HttpCookieCollection cookies, string name)
        {
            string value = null;
            var cookie = cookies[name];
            if (cookie != null)
                value = cookie.Value;
            return value;
        }
        public static string GetCookieValue(this HttpContextBase hcb, string name)
        {
            string value = null;
            var cookie = hcb.Request.Cookies[name];
            if (cookie != null)
                value = cookie.Value;
            return value;
        }
        #endregion
        public static string GetUrlAndCookieValue(this HttpRequest rq, string name)
        {
            // The request argument is ignored; the lookup always goes through HttpContext.Current.
            return GetUrlAndCookieValue(name);
        }
        public static string GetUrlAndCookieValue(this HttpRequestBase rq, string name)
        {
            return GetUrlAndCookieValue(name);
        }
        private static string GetUrlAndCookieValue( string name)
        {
             var current = HttpContext.Current;
            var request = current.Request;
            // The request indexer searches the query string, form, cookies and server variables in
            // that order, so a cookie value can already be found here.
            var urlvalue = request[name];//优先取分享地址的参数
            if (!string.IsNullOrWhiteSpace(urlvalue))
                return request[name];
            //取不到再取cookie的参数
            var cookie = request.Cookies[name];
            // When the URL value is empty or whitespace and no cookie exists, that empty or null
            // URL value is returned as it is.
            return cookie != null ? cookie.Value : urlvalue;
        }
        /// <summary>
        /// 获取客服端ip
        /// </summary>
        /// <param name="rq"></param>
        /// <returns></returns>
        public static string GetClientIpAddress(this HttpRequestBase rq)
        {
            
            // The argument is unused; GetIp reads the current context itself.
            return GetIp();
        }
        public static string GetClientIpAddress(this HttpRequest rq)
        {
          
            return GetIp();
        }
        private static string GetIp()
        {
            try
            {
                 //优先获取代理ip
                 var cdnip =  HttpContext.Current.Request.Headers["Cdn-Src-Ip"];
                 if (!string.IsNullOrWhiteSpace(cdnip))
                 {
                     if (cdnip.Contains(","))
                     {
                         cdnip = cdnip.Substring(0, cdnip.IndexOf(","));
                     }
                     return cdnip;
                 }
                 string result = string.Empty;
                if (HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null) result = HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].ToString();
                // REMOTE_ADDR is used only when X-Forwarded-For is missing or empty.
                if (result.Length == 0) result = HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"].ToString();
                if (!string.IsNullOrWhiteSpace(result) && result.Length > 16)//防御非正常的获取
                {
                    result = result.Split(',')[0];
                }
                return result;
            }
            catch (Exception)
            {
                
               // Any failure, such as a missing context, yields an empty string instead of an
               // exception.
               return string.Empty;//放行
            }
        }
        public static string IPAddress
        {
            get
            {
                // Evaluated on every read; nothing is cached.
                return GetIp();
            }
        }
        public static bool IsIPAddress(string ip)
        {
        
            if ((ip == null) || (ip == string.Empty) || ip.Length < 7 || ip.Length > 15) return false;

            string regformat = @"^\d{1,3}[\.]\d{1,3}[\.]\d{1,3}[\.]\d{1,3}$";

            var regex = new Regex(regformat, RegexOptions.IgnoreCase);
            return regex.IsMatch(ip);

        }
        /// <summary>
        /// 判断是否是ip地址格式 0.0.0.0
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        private static bool IsIP(string ip)
        {
            string[] ips = ip.Split('.');
            if (ips.Length != 4)
                return false;
            return ips.All(p => int.TryParse(p.Trim(), out int t) && t <= 255);
        }
        public static string GetUserIP()
        {

            NameValueCollection nv = HttpContext.Current.Request.ServerVariables;
            string result = nv["HTTP_X_FORWARDED_FOR"];

            // Forwarded values containing no dot are discarded as not being IPv4.
            if (!String.IsNullOrEmpty(result))
            {
                if (result.IndexOf(".") == -1)
                    result = null;
                else
                {
                    if (result.IndexOf(",") != -1)
                    {
                        //有“，”，估计是多级代理。取第一个不是内网的IP。
                        result = result.Replace(" ", "");
                        string[] temparyip = result.Split(",;".ToCharArray());
                        foreach (string t in temparyip)
                        {
                            string chartIp = t.Length < 7 ? t : t.Substring(0, 7);
                            if (IsIP(t) && t.Substring(0, 3) != "10." && chartIp != "192.168" &&
                                chartIp != "172.16.")
                            {
                                result = t;
                                break;
                            }
                        }
                    }
                    else
                        if (!IsIP(result)) //代理即是IP格式
                            result = null;
                }
            }
            // Falls back to REMOTE_ADDR, and then to UserHostAddress, when no forwarded address
            // was chosen.
            if (string.IsNullOrEmpty(result))
            {
                result = nv["REMOTE_ADDR"];
                if (string.IsNullOrEmpty(result))
                    result = HttpContext.Current.Request.UserHostAddress;
            }
            return result;
        }
    }
}
