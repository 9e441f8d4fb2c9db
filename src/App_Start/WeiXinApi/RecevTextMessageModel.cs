/*
 * Incoming text message model, adding the message content and message id.
 */
namespace Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi
{
    /// <summary>
    /// 接受到的文本消息
    /// </summary>
    public class RecevTextMessageModel : BaseRecevModel
    {
        public string Content { get; set; }
        public string MsgId { get; set; }
    }
}
