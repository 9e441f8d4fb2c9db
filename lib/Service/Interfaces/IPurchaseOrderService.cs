/*
 * Declares purchase order item reads by user, split into waiting and already delivered lists. Each
 * list reader has an overload that adds a cas argument, and both forms take a PagerSetting. It
 * also declares single-item reads and delivery info saving and listing.
 */
using System.Collections.Generic;
using Com.ZenmeTro.Transaction.Purchase;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.ViewModels;
namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IPurchaseOrderService
    {
        IList<ItemOfPurchaseOrderViewModel> GetWaitDeliveryItems(string userName, PagerSetting pager);
        IList<ItemOfPurchaseOrderViewModel> GetWaitDeliveryItems(string userName, string cas, PagerSetting pager);
        IList<ItemOfPurchaseOrderViewModel> GetAlreadyDeliveryItems(string userName, PagerSetting pager);
        IList<ItemOfPurchaseOrderViewModel> GetAlreadyDeliveryItems(string userName, string cas, PagerSetting pager);
        ItemOfPurchaseOrderViewModel GetWaitDeliveryItem(string userName, long itemId);
        ItemOfPurchaseOrderViewModel GetAlreadyDeliveryItem(string userName, long itemId);
        /// <summary>
        /// Takes DeliveryInfoOfPurchaseOrder from the Transaction namespace rather than a view
        /// model, while GetDeliveryInfos returns view models.
        /// </summary>
        void SaveDelivaryInfo(DeliveryInfoOfPurchaseOrder info);
        IList<DeliveryInfoOfPurchaseOrderViewModel> GetDeliveryInfos(long itemId);
    }
}
