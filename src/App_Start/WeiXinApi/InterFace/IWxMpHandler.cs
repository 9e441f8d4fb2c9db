/*
 * Contract for a WeChat message handler: a bool check of the request DataSet and three methods
 * returning strings.
 */
using System.Data;

namespace Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi.InterFace
{
    /// <summary>
    /// 微信公众号消息处理
    /// </summary>
    public interface IWxMpHandler
    {
        bool CheckRequestXml(DataSet set);

        string RecevMsg();

        string SendMsg();

        string HandlerMessage();
    }
}
