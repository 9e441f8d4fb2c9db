namespace Com.ZenmeTro.Infrastructure.Domain.Purchase
{
    /// <summary>
    /// 在线支付渠道（6 微信对私、7 支付宝对私 见 PrivatePayment）
    /// </summary>
    public enum OnlinePayChannelEnum
    {
        WeChatPay = 1,
        WapAlipay = 2
    }
}
