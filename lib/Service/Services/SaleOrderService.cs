using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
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

        public SaleOrderViewModel GetSaleOrder(long saleOrderId)
        {
            DataTable dt = this._saleOrderRepository.GetSaleOrder(saleOrderId);
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = dt.Rows[0];
            return new SaleOrderViewModel
            {
                SaleOrderId = Convert.ToInt64(row["SaleOrderId"]),
                ParentSaleOrderId = Convert.ToInt64(row["ParentSaleOrderId"]),
                SaleCompanyId = Utils.Utils.GetString(row, "SaleCompanyId"),
                InvoiceType = Convert.ToInt32(row["InvoiceType"]),
                UserName = Utils.Utils.GetString(row, "User_Name")
            };
        }

        public IList<SaleOrderPaymentViewModel> GetSaleOrderPayments(string saleOrderIds)
        {
            return this._saleOrderRepository.GetSaleOrderPayments(saleOrderIds).Rows.Cast<DataRow>().Select(row => new SaleOrderPaymentViewModel
            {
                SaleOrderId = Convert.ToInt64(row["SaleOrderId"]),
                PayStatus = Utils.Utils.GetString(row, "PayStatus"),
                ReceivPrice = Convert.ToDecimal(row["ReceivPrice"])
            }).ToList();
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
