/*
 * Declares sale order reads and actions for a user: reading a single order and its payments, and
 * listing items by state. Each item list comes as a plain overload and one adding a cas argument,
 * both taking a PagerSetting. It also covers cancellation, receipt of goods and billing queries.
 */
using System.Collections.Generic;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface ISaleOrderService
    {
        SaleOrderViewModel GetSaleOrder(long saleOrderId);
        /// <summary>
        /// saleOrderIds is one string, not a collection.
        /// </summary>
        IList<SaleOrderPaymentViewModel> GetSaleOrderPayments(string saleOrderIds);
        IList<ItemOfSaleOrderViewModel> GetItemsOfWaitDelivery(string userName, PagerSetting pager);
        IList<ItemOfSaleOrderViewModel> GetItemsOfWaitDelivery(string userName, string cas, PagerSetting pager);
        IList<ItemOfSaleOrderViewModel> GetItemsOfDelivery(string userName, PagerSetting pager);
        IList<ItemOfSaleOrderViewModel> GetItemsOfDelivery(string userName, string cas, PagerSetting pager);
        IList<ItemOfSaleOrderViewModel> GetItemsOfWaitPay(string userName, PagerSetting pager);
        IList<ItemOfSaleOrderViewModel> GetItemsOfWaitPay(string userName, string cas, PagerSetting pager);
        IList<DeliveryInfoOfPurchaseOrderViewModel> GetDeliveryInfos(long id, string userName);
        void CancelSaleOder(long saleOrderId, string userName);
        void ReceiveGoods(long id, string userName);
        /// <summary>
        /// Here the cas argument and date bounds follow the PagerSetting, unlike the item-list
        /// overloads, where cas comes before it.
        /// </summary>
        IList<ItemOfSaleOrderViewModel> GetItemsOfBillingSaleOrder(string userName, PagerSetting pager, string cas, string dateBegin, string dateEnd);
        /// <summary>
        /// Returns object, so callers must cast or inspect the result; the date bounds are strings.
        /// </summary>
        object GetcustomerInvoceStatistics(string userName, string cas, string dateBegin, string dateEnd);
        IList<ItemOfSaleOrderViewModel> GetItemsOfSaleOrderByBillState(string userName, string billState, PagerSetting pager);
        IList<ItemOfSaleOrderViewModel> GetCustomerAlreadyOpenBill(string userName, PagerSetting pager);
        /// <summary>
        /// Also returns object, keyed by userName and invoiceNo.
        /// </summary>
        object GetInvoiceShareUser(string userName, string invoiceNo);
    }
}
