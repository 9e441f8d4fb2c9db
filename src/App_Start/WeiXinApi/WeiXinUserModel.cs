/*
 * Matches the WeChat user-info JSON, which Json.NET fills by the lowercase property names, and
 * subscribeDate converts the subscribe time.
 */
namespace Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi
{
    /// <summary>
    /// 微信用户信息 (WeChat user/info and sns/userinfo JSON keys)
    /// </summary>
    public class WeiXinUserModel
    {
        public int subscribe { get; set; }

        public string openid { get; set; }

        public string nickname { get; set; }

        public int sex { get; set; }

        public string city { get; set; }

        public string country { get; set; }

        public string province { get; set; }

        public string headimgurl { get; set; }

        public long subscribe_time { get; set; }

        public string unionid { get; set; }

        public string remark { get; set; }

        /// <summary>
        /// 关注时间
        /// </summary>
        public System.DateTime subscribeDate
        {
            // Counts subscribe_time as seconds from the Unix epoch without a time-zone shift; the
            // result has DateTimeKind.Unspecified, and 3600 gives one hour after midnight of the
            // epoch day.
            get { return new System.DateTime(1970, 1, 1).AddSeconds(subscribe_time); }
        }
    }
}
