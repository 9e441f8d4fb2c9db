/*
 * One quoted task row that pairs the task Id with its InquiryId and QuotationId. Delivery way,
 * invoice type, prices and QuotationDate are flattened into display strings.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 供应商已报价的询价任务
    /// </summary>
    public class TaskOfQuatationViewModel
    {
        public long Id { get; set; }
        public long InquiryId { get; set; }
        public string ProductName { get; set; }
        public string Cas { get; set; }
        public long QuotationId { get; set; }
        public string DelieryWayName { get; set; }
        public string InvoiceTypeName { get; set; }
        public string Prices { get; set; }
        public string QuotationDate { get; set; }
    }
}
