/*
 * A sale order id with its pay status text and the decimal ReceivPrice.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class SaleOrderPaymentViewModel
    {
        public long SaleOrderId { get; set; }
        public string PayStatus { get; set; }
        public decimal ReceivPrice { get; set; }
    }
}
