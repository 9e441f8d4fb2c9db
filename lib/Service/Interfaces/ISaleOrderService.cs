using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface ISaleOrderService
    {
        SaleOrderViewModel GetSaleOrder(long saleOrderId);
        IList<SaleOrderPaymentViewModel> GetSaleOrderPayments(string saleOrderIds);
    }
}
