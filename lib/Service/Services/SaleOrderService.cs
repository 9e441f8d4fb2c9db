using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Transaction.Sales;

namespace Com.ZenmeTro.Service.Services
{
    public class SaleOrderService : ISaleOrderService
    {
        private readonly ISaleOrderRepository _saleOrderRepository;

        public SaleOrderService(ISaleOrderRepository saleOrderRepository)
        {
            this._saleOrderRepository = saleOrderRepository;
        }
    }
}
