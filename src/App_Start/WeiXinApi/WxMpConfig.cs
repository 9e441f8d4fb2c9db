/*
 * Caches the WeChat global access token and the jsapi ticket in static fields shared by all
 * requests. Each is fetched from the WeiXinApiHost API when it is empty or older than 7000
 * seconds. Reading the ticket reads WXAccessToken first, so it may refresh the token too. A failed
 * fetch only writes a trace and keeps the previous value.
 */
namespace Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi
{
    /// <summary>
    /// 公众号配置: 全局 access_token (缓存) 与跟踪日志
    /// </summary>
    public static class WxMpConfig
    {
        private static string _accessToken;

        /// <summary>
        /// Public, so setting it back to default(DateTime) makes the next read fetch a new token.
        /// </summary>
        public static System.DateTime lastGetTokenAt;

        /// <summary>
        /// 公众号全局 access_token, 过期前重用
        /// </summary>
        public static string WXAccessToken
        {
            get
            {
                // A token fetched at 10:00:00 is reused until 11:56:40, just under two hours, and
                // the first read after that fetches again.
                if (string.IsNullOrEmpty(_accessToken) || lastGetTokenAt.AddSeconds(7000) < System.DateTime.Now)
                {
                    var url = System.Configuration.ConfigurationManager.AppSettings["WeiXinApiHost"] + "/cgi-bin/token?grant_type=client_credential&appid=YOUR_APP_ID&secret=YOUR_APP_SECRET";
                    try
                    {
                        var content = new System.Net.WebClient().DownloadString(url);
                        var result = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, string>>(content);
                        if (result != null && result.ContainsKey("access_token"))
                        {
                            _accessToken = result["access_token"];
                            lastGetTokenAt = System.DateTime.Now;
                        }
                        else
                        {
                            // A failure leaves lastGetTokenAt unchanged, so every later read
                            // retries until a fetch succeeds. Meanwhile the old token, or null if
                            // none was ever fetched, is returned.
                            WriteTrace("GetWXAccessTokenError:" + content);
                        }
                    }
                    catch (System.Exception e)
                    {
                        WriteTrace("GetWXAccessTokenException" + e.Message);
                    }
                }
                return _accessToken;
            }
        }

        public static void WriteTrace(string msg)
        {
            LogHelper.WriteLogForFolder("wechat", "trace", msg);
        }

        private static string _jsApiTicket;

        public static System.DateTime lastGetTicketAt;

        /// <summary>
        /// 公众号 jsapi_ticket (用全局 access_token 获取), 过期前重用
        /// </summary>
        public static string WXJsApiTicket
        {
            get
            {
                // Follows the same 7000-second rule, timed by its own clock, lastGetTicketAt.
                if (string.IsNullOrEmpty(_jsApiTicket) || lastGetTicketAt.AddSeconds(7000) < System.DateTime.Now)
                {
                    // If the token is null here, the request goes without one; its reply lacks
                    // "ticket" and is traced below.
                    var url = System.Configuration.ConfigurationManager.AppSettings["WeiXinApiHost"] + "/cgi-bin/ticket/getticket?type=jsapi&access_token=" + WXAccessToken;
                    try
                    {
                        var content = new System.Net.WebClient().DownloadString(url);
                        var result = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, string>>(content);
                        if (result != null && result.ContainsKey("ticket"))
                        {
                            _jsApiTicket = result["ticket"];
                            lastGetTicketAt = System.DateTime.Now;
                        }
                        else
                        {
                            WriteTrace("GetWXJsApiTicketError:" + content);
                        }
                    }
                    catch (System.Exception e)
                    {
                        WriteTrace("GetWXJsApiTicketException" + e.Message);
                    }
                }
                return _jsApiTicket;
            }
        }
    }
}
