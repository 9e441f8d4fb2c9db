using Com.ZenmeTro.Transaction.Sales;

namespace Com.ZenmeTro.Transaction.Repository
{
    public class SaleOrderRepository : ISaleOrderRepository
    {
    }
}
