/*
 * Reads sale orders and their items for a buyer, with paging, and forwards cancel, receive-goods
 * and invoice queries to the repository. Item lists all pass through ToItems, which expects a
 * DataSet with item rows in table 0 and a total count in table 1 and writes that count into the
 * pager. Delivery records are shared with purchase orders: after checking that the item belongs to
 * the user, the purchase order service supplies them.
 */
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
        private readonly IPurchaseOrderService _purchaseOrderService;

        public SaleOrderService(ISaleOrderRepository saleOrderRepository, IPurchaseOrderService purchaseOrderService)
        {
            this._saleOrderRepository = saleOrderRepository;
            this._purchaseOrderService = purchaseOrderService;
        }

        public SaleOrderViewModel GetSaleOrder(long saleOrderId)
        {
            // An unknown id returns null; ParentSaleOrderId and InvoiceType go through Convert, so
            // those columns must hold a value or the call throws.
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
            // saleOrderIds is handed to the repository as one string; each row becomes a payment
            // record, and ReceivPrice must be non-null for the decimal conversion.
            return this._saleOrderRepository.GetSaleOrderPayments(saleOrderIds).Rows.Cast<DataRow>().Select(row => new SaleOrderPaymentViewModel
            {
                SaleOrderId = Convert.ToInt64(row["SaleOrderId"]),
                PayStatus = Utils.Utils.GetString(row, "PayStatus"),
                ReceivPrice = Convert.ToDecimal(row["ReceivPrice"])
            }).ToList();
        }
        public IList<ItemOfSaleOrderViewModel> GetItemsOfWaitDelivery(string userName, PagerSetting pager)
        {
            // Each overload pair fixes one state code and passes an empty CAS string when the
            // caller gives none.
            return this.GetItems(userName, "", 1, pager);
        }

        public IList<ItemOfSaleOrderViewModel> GetItemsOfWaitDelivery(string userName, string cas, PagerSetting pager)
        {
            return this.GetItems(userName, cas, 1, pager);
        }

        public IList<ItemOfSaleOrderViewModel> GetItemsOfDelivery(string userName, PagerSetting pager)
        {
            return this.GetItems(userName, "", 2, pager);
        }

        public IList<ItemOfSaleOrderViewModel> GetItemsOfDelivery(string userName, string cas, PagerSetting pager)
        {
            return this.GetItems(userName, cas, 2, pager);
        }

        public IList<ItemOfSaleOrderViewModel> GetItemsOfWaitPay(string userName, PagerSetting pager)
        {
            return this.GetItems(userName, "", 0, pager);
        }

        public IList<ItemOfSaleOrderViewModel> GetItemsOfWaitPay(string userName, string cas, PagerSetting pager)
        {
            return this.GetItems(userName, cas, 0, pager);
        }

        /// <summary>
        /// 买家订单明细（state 0 待付款，1 待发货，2 已发货），并算出总页数
        /// </summary>
        private IList<ItemOfSaleOrderViewModel> GetItems(string userName, string cas, int state, PagerSetting pager)
        {
            // Unlike the purchase order lists, paging uses pager.Skip, and the count table lets
            // the pager compute its pages.
            return ToItems(this._saleOrderRepository.GetItems(userName, cas, state, pager.Skip, pager.PageSize), pager);
        }

        /// <summary>
        /// T0 明细行转为视图模型，T1 总数算出总页数
        /// </summary>
        private static IList<ItemOfSaleOrderViewModel> ToItems(DataSet ds, PagerSetting pager)
        {
            // The count is read first, from table 1 row 0 column 0, so a DataSet without a second
            // table throws before any items are mapped.
            pager.SetPages(Convert.ToInt32(ds.Tables[1].Rows[0][0]));
            return ds.Tables[0].Rows.Cast<DataRow>().Select(row => new ItemOfSaleOrderViewModel
            {
                ParentSaleOrderId = Convert.ToInt64(row["ParentSaleOrderId"]),
                SaleOrderId = Convert.ToInt64(row["SaleOrderId"]),
                SaleOrderItemId = Convert.ToInt64(row["SaleOrderItemId"]),
                ProductName = Utils.Utils.GetString(row, "ProductName"),
                Price = Convert.ToDecimal(row["Price"]),
                PayPrice = Convert.ToDecimal(row["PayPrice"]),
                SalesCompanyId = Utils.Utils.GetString(row, "SalesCompanyId"),
                PayStatusDescription = Utils.Utils.GetString(row, "PayStatusDescription"),
                InvoicesNo = Utils.Utils.GetString(row, "InvoicesNo")
            }).ToList();
        }

        public IList<DeliveryInfoOfPurchaseOrderViewModel> GetDeliveryInfos(long id, string userName)
        {
            // A foreign or unknown item gets an empty list, not null, so callers can iterate
            // without a check but cannot tell the two cases apart.
            if (!this._saleOrderRepository.IsItemOfUser(id, userName))
            {
                return new List<DeliveryInfoOfPurchaseOrderViewModel>();
            }
            return this._purchaseOrderService.GetDeliveryInfos(id);
        }

        public void CancelSaleOder(long saleOrderId, string userName)
        {
            // Cancel and receive-goods pass the user name along with the id, leaving the
            // repository to apply it.
            this._saleOrderRepository.CancelSaleOrder(saleOrderId, userName);
        }

        public void ReceiveGoods(long id, string userName)
        {
            this._saleOrderRepository.ReceiveGoods(id, userName);
        }

        public IList<ItemOfSaleOrderViewModel> GetItemsOfBillingSaleOrder(string userName, PagerSetting pager, string cas, string dateBegin, string dateEnd)
        {
            // GetBillItems takes a mode number before the bill state: 0 with CAS and date filters
            // here, 1 with a bill state in GetItemsOfSaleOrderByBillState, and 2 with no filters
            // in GetCustomerAlreadyOpenBill.
            return ToItems(this._saleOrderRepository.GetBillItems(userName, cas, dateBegin, dateEnd, 0, "", pager.Skip, pager.PageSize), pager);
        }

        public object GetcustomerInvoceStatistics(string userName, string cas, string dateBegin, string dateEnd)
        {
            // The repository's result is returned as object, so callers must know its runtime
            // type.
            return this._saleOrderRepository.GetInvoceStatistics(userName);
        }

        public IList<ItemOfSaleOrderViewModel> GetItemsOfSaleOrderByBillState(string userName, string billState, PagerSetting pager)
        {
            return ToItems(this._saleOrderRepository.GetBillItems(userName, "", "", "", 1, billState, pager.Skip, pager.PageSize), pager);
        }

        public IList<ItemOfSaleOrderViewModel> GetCustomerAlreadyOpenBill(string userName, PagerSetting pager)
        {
            return ToItems(this._saleOrderRepository.GetBillItems(userName, "", "", "", 2, "", pager.Skip, pager.PageSize), pager);
        }

        public object GetInvoiceShareUser(string userName, string invoiceNo)
        {
            // Also returned untyped, for the user name and invoice number given.
            return this._saleOrderRepository.GetInvoiceShareUser(userName, invoiceNo);
        }
    }
}
