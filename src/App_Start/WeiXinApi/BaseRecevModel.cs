namespace Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi
{
    /// <summary>
    /// 接受到的微信推送消息
    /// </summary>
    public abstract class BaseRecevModel : MpXmlBaseModel
    {
        /// <summary>
        /// 服务号Id
        /// </summary>
        public string ToUserName { get; set; }
        /// <summary>
        /// 用户Openid
        /// </summary>
        public string FromUserName { get; set; }
        /// <summary>
        /// 消息类型
        /// </summary>
        public string MsgType { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public long CreateTime { get; set; }
    }
}
