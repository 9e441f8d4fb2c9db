/*
 * A flat set of strings for one inquiry email: an English title, CAS, a note, and the sender's
 * company and contact details. Nothing has a default, so unset fields stay null.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 询价邮件内容
    /// </summary>
    public class InquiryContentViewModel
    {
        public string EmailTitleEN { get; set; }
        public string CAS { get; set; }
        public string EQNote { get; set; }
        public string CompanyName { get; set; }
        public string ContactName { get; set; }
        public string Tel { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
    }
}
