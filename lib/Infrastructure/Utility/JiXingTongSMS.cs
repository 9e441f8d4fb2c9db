/*
 * SMS channel that differs only in the gateway path appended to SmsHost.
 */
namespace Com.ZenmeTro.Infrastructure.Utility
{
    /// <summary>
    /// 吉信通短信通道
    /// </summary>
    public class JiXingTongSMS : SMSAbstract
    {
        protected override string GatewayPath
        {
            get { return "/sms/jixingtong"; }
        }
    }
}
