/*
 * One delivery against a purchase order item, saved by the purchase order repository;
 * DeliverNumber is summed across an item's deliveries to decide whether it is fully delivered.
 */
using System;

namespace Com.ZenmeTro.Transaction.Purchase
{
    /// <summary>
    /// 采购单明细的一次发货
    /// </summary>
    public class DeliveryInfoOfPurchaseOrder
    {
        public long ItemId { get; set; }
        public DateTime DateOfDelivery { get; set; }
        public float DeliverNumber { get; set; }
        public long UnitId { get; set; }
        public int DeliveryTypeId { get; set; }
        public int? CompanyId { get; set; }
        public string NumberOfDelivery { get; set; }
        public string Remark { get; set; }
    }
}
