/*
 * A sale order and its parent order as long ids, plus selling company, an int invoice type and the
 * user name.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class SaleOrderViewModel
    {
        public long SaleOrderId { get; set; }
        public long ParentSaleOrderId { get; set; }
        public string SaleCompanyId { get; set; }
        public int InvoiceType { get; set; }
        public string UserName { get; set; }
    }
}
