/*
 * One online payment. OrderNumber packs several sale-order numbers into one string, and three
 * decimal amounts (total, paid, received) sit beside an int status, a channel id, a trade number
 * and a seller id.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 在线支付订单（OrderNumber: 所付销售订单号，以|分隔）
    /// </summary>
    public class OnlinePaymentOrderViewModel
    {
        public string OnlinePaymentOrderId { get; set; }
        public string OrderNumber { get; set; }
        public int Status { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal PayAmount { get; set; }
        public decimal ReceiptAmount { get; set; }
        public int OnlinePayChannelId { get; set; }
        public string TradeNo { get; set; }
        public string SellerId { get; set; }
    }
}
