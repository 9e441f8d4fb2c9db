/*
 * Contract for listing purchase order items by delivery state, recording one delivery of an item,
 * and reading that item's deliveries.
 */
using System.Data;

namespace Com.ZenmeTro.Transaction.Purchase
{
    public interface IPurchaseOrderRepository
    {
        DataTable GetItems(string owner, string cas, bool waitDelivery, long itemId, int skip, int take);
        void SaveDelivaryInfo(DeliveryInfoOfPurchaseOrder info);
        DataTable GetDeliveryInfos(long itemId);
    }
}
