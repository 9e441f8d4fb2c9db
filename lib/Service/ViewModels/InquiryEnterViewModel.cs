/*
 * Four strings naming one supplier company and its email, with CBSID and WUEQID also held as
 * strings.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 询价的供应商
    /// </summary>
    public class InquiryEnterViewModel
    {
        public string CBSID { get; set; }
        public string WUEQID { get; set; }
        public string CompanyName { get; set; }
        public string Email { get; set; }
    }
}
