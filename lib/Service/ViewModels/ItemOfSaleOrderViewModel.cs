/*
 * One sale-order line tied to its order, parent order and line by long ids. It has decimal Price
 * and PayPrice, and keeps pay status and both invoice fields as strings.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 销售订单明细
    /// </summary>
    public class ItemOfSaleOrderViewModel
    {
        public long ParentSaleOrderId { get; set; }
        public long SaleOrderId { get; set; }
        public long SaleOrderItemId { get; set; }
        public string ProductName { get; set; }
        public decimal Price { get; set; }
        public decimal PayPrice { get; set; }
        public string SalesCompanyId { get; set; }
        public string PayStatusDescription { get; set; }
        public string InvoicesNo { get; set; }
        public string InvoiceNoPassKey { get; set; }
    }
}
