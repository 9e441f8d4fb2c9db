/*
 * Posts the mobile and content form fields to SmsHost plus the subclass gateway path. When the
 * reply lacks the success marker and Next is set, the same message goes to Next, and its result is
 * returned instead.
 */
using System.Collections.Specialized;
using System.Configuration;
using System.Net;
using System.Text;

namespace Com.ZenmeTro.Infrastructure.Utility
{
    /// <summary>
    /// 短信通道 (责任链): 本通道发送失败时交给 Next
    /// </summary>
    public abstract class SMSAbstract
    {
        public SMSAbstract Next { get; set; }

        /// <summary>
        /// 网关路径 (网关主机来自 appSetting SmsHost)
        /// </summary>
        protected abstract string GatewayPath { get; }

        public string Send(string content, string mobile)
        {
            string result;
            try
            {
                using (var client = new WebClient())
                {
                    var data = client.UploadValues(ConfigurationManager.AppSettings["SmsHost"] + GatewayPath, new NameValueCollection { { "mobile", mobile }, { "content", content } });
                    result = Encoding.UTF8.GetString(data);
                }
            }
            catch (WebException ex)
            {
                // Only a WebException becomes failure text here, so the chain still advances on
                // network errors.
                result = "发送失败:" + ex.Message;
            }
            if (!result.Contains("成功") && Next != null)
            {
                return Next.Send(content, mobile);
            }
            return result;
        }
    }
}
