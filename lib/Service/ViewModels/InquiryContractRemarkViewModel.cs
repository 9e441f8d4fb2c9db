/*
 * One tracking remark tied to an inquiry by InquiryId. CreateDate is kept as a preformatted
 * string, not a DateTime.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 询单跟踪备注
    /// </summary>
    public class InquiryContractRemarkViewModel
    {
        public long InquiryId { get; set; }
        public string CreateDate { get; set; }
        public string Operater { get; set; }
        public string Remark { get; set; }
        public int PurchaseHelperInquireListTrackDictID { get; set; }
    }
}
