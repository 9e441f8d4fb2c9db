using Com.ZenmeTro.M.WebStore.WebBase;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi
{
    /// <summary>
    /// 消息处理数据模型
    /// </summary>
    public class HandlerModel
    {
        /// <summary>
        /// 消息类型
        /// </summary>
        public string MsgType { get; set; }
        /// <summary>
        /// 事件类型
        /// </summary>
        public string Event { get; set; }
        /// <summary>
        /// 事件key
        /// </summary>
        public string EventKey { get; set; }
        /// <summary>
        /// 公众号Id
        /// </summary>
        public string ToUserName { get; set; }
        /// <summary>
        /// 用户Openid
        /// </summary>
        public string FromUserName { get; set; }
    }

}
