using Com.ZenmeTro.Transaction.Purchase;

namespace Com.ZenmeTro.Transaction.Repository
{
    public class PurchaseOrderRepository : IPurchaseOrderRepository
    {
    }
}
