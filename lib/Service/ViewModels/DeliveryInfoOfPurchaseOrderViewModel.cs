/*
 * Shipment record for one order item, keyed by ItemId. DeliverNumber is a float and DateOfDelivery
 * is text. Unit, DeliveryType and Company are object references that stay null unless assigned.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 发货信息
    /// </summary>
    public class DeliveryInfoOfPurchaseOrderViewModel
    {
        public long ItemId { get; set; }
        public string DateOfDelivery { get; set; }
        public float DeliverNumber { get; set; }
        public PackAgeUnitOfInquiryProductViewModel Unit { get; set; }
        public DelieryWayOfInquiryViewModel DeliveryType { get; set; }
        public DeliveryCompanyViewModel Company { get; set; }
        public string NumberOfDelivery { get; set; }
        public string Remark { get; set; }
    }
}
