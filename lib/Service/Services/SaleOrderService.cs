using System;
using System.Collections.Generic;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;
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

        public IList<ItemOfSaleOrderViewModel> GetItemsOfWaitDelivery(string userName, PagerSetting pager) { throw new NotImplementedException(); }
        public IList<ItemOfSaleOrderViewModel> GetItemsOfWaitDelivery(string userName, string cas, PagerSetting pager) { throw new NotImplementedException(); }
        public IList<ItemOfSaleOrderViewModel> GetItemsOfDelivery(string userName, PagerSetting pager) { throw new NotImplementedException(); }
        public IList<ItemOfSaleOrderViewModel> GetItemsOfDelivery(string userName, string cas, PagerSetting pager) { throw new NotImplementedException(); }
        public IList<ItemOfSaleOrderViewModel> GetItemsOfWaitPay(string userName, PagerSetting pager) { throw new NotImplementedException(); }
        public IList<ItemOfSaleOrderViewModel> GetItemsOfWaitPay(string userName, string cas, PagerSetting pager) { throw new NotImplementedException(); }
        public IList<DeliveryInfoOfPurchaseOrderViewModel> GetDeliveryInfos(long id) { throw new NotImplementedException(); }
        public void CancelSaleOder(long saleOrderId) { throw new NotImplementedException(); }
        public void ReceiveGoods(long id, string userName) { throw new NotImplementedException(); }
        public IList<ItemOfSaleOrderViewModel> GetItemsOfBillingSaleOrder(string userName, PagerSetting pager, string cas, string dateBegin, string dateEnd) { throw new NotImplementedException(); }
        public object GetcustomerInvoceStatistics(string userName, string cas, string dateBegin, string dateEnd) { throw new NotImplementedException(); }
        public IList<ItemOfSaleOrderViewModel> GetItemsOfSaleOrderByBillState(string userName, string billState, PagerSetting pager) { throw new NotImplementedException(); }
        public IList<ItemOfSaleOrderViewModel> GetCustomerAlreadyOpenBill(string userName, PagerSetting pager) { throw new NotImplementedException(); }
        public object GetInvoiceShareUser(string userName, string invoiceNo) { throw new NotImplementedException(); }
    }
}
