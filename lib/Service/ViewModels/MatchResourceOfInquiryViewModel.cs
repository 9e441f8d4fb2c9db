/*
 * Three strings for one matched supplier: email, contact, and an email verification code.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 询单匹配的供应商
    /// </summary>
    public class MatchResourceOfInquiryViewModel
    {
        public string EmailOfSupplier { get; set; }
        public string ContactOfSupplier { get; set; }
        public string EmailVerificationCode { get; set; }
    }
}
