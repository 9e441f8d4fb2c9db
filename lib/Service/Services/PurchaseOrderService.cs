using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Transaction.Purchase;

namespace Com.ZenmeTro.Service.Services
{
    public class PurchaseOrderService : IPurchaseOrderService
    {
        private readonly IPurchaseOrderRepository _purchaseOrderRepository;

        public PurchaseOrderService(IPurchaseOrderRepository purchaseOrderRepository)
        {
            this._purchaseOrderRepository = purchaseOrderRepository;
        }
    }
}
