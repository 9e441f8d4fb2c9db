/*
 * Declares sale-order data access. Reads return a DataTable or DataSet, list queries page with
 * skip and take, and the two void methods change state, each taking the acting user name.
 */
using System.Data;

namespace Com.ZenmeTro.Transaction.Sales
{
    public interface ISaleOrderRepository
    {
        DataTable GetSaleOrder(long saleOrderId);
        DataTable GetSaleOrderPayments(string saleOrderIds);
        DataSet GetItems(string userName, string cas, int state, int skip, int take);
        void CancelSaleOrder(long saleOrderId, string userName);
        bool IsItemOfUser(long itemId, string userName);
        void ReceiveGoods(long itemId, string userName);
        DataSet GetBillItems(string userName, string cas, string dateBegin, string dateEnd, int state, string billState, int skip, int take);
        DataTable GetInvoceStatistics(string userName);
        DataTable GetInvoiceShareUser(string userName, string invoiceNo);
    }
}
