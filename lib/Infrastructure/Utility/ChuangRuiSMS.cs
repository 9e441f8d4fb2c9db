/*
 * SMS channel whose only difference is its gateway path, appended to SmsHost.
 */
namespace Com.ZenmeTro.Infrastructure.Utility
{
    /// <summary>
    /// 创瑞短信通道
    /// </summary>
    public class ChuangRuiSMS : SMSAbstract
    {
        protected override string GatewayPath
        {
            get { return "/sms/chuangrui"; }
        }
    }
}
