/*
 * Online payment order states, numbered from 1, so a default zero matches none.
 */
namespace Com.ZenmeTro.Infrastructure.Domain.Purchase
{
    /// <summary>
    /// 在线支付订单状态
    /// </summary>
    public enum OnlinePaymentOrderStatus
    {
        WaitPay = 1,
        Paid = 2,
        Cancel = 3
    }
}
