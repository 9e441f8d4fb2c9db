using System.Data;

namespace Com.ZenmeTro.Transaction.Sales
{
    public interface ISaleOrderRepository
    {
        DataTable GetSaleOrder(long saleOrderId);
        DataTable GetSaleOrderPayments(string saleOrderIds);
    }
}
