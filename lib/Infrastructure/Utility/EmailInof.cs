/*
 * Carries one supplier's inquiry mail data; the list overload of SendEmailHelper.SendEmail turns
 * each item into a recipient and a body.
 */
namespace Com.ZenmeTro.Infrastructure.Utility
{
    /// <summary>
    /// 给供应商的询价邮件
    /// </summary>
    public class EmailInof
    {
        public string SupplierUserName { get; set; }
        public string EmailVerificationCode { get; set; }
        public string MailTo { get; set; }
        public string CAS { get; set; }
        public string ProductName { get; set; }
        public string ReceivingAddress { get; set; }
        public string Demand { get; set; }
        public string PersonOfInquiry { get; set; }
    }
}
