/*
 * Inquiry form data as settable strings: chemical, contact details, note, user, company and a
 * single CBSID, unlike the array in InquiryEnterRequestToService.
 */
namespace Com.ZenmeTro.Service.Messages
{
    public class InquiryContentRequestToService
    {
        public string ChemId { get; set; }
        public string ContactName { get; set; }
        public string Email { get; set; }
        public string EQNote { get; set; }
        public string Fax { get; set; }
        public string Tel { get; set; }
        public string UserName { get; set; }
        public string CompanyName { get; set; }
        public string CBSID { get; set; }
        public string WUEQID { get; set; }
    }
}
