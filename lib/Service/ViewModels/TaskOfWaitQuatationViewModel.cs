/*
 * One task still waiting for a quote: task Id and InquiryId, product, CAS, purity, requirement,
 * remark and invoice type name, with CreateDate as a string.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 供应商待报价的询价任务
    /// </summary>
    public class TaskOfWaitQuatationViewModel
    {
        public long Id { get; set; }
        public long InquiryId { get; set; }
        public string ProductName { get; set; }
        public string Cas { get; set; }
        public string Purity { get; set; }
        public string Requireds { get; set; }
        public string Remark { get; set; }
        public string InvoiceTypeName { get; set; }
        public string CreateDate { get; set; }
    }
}
