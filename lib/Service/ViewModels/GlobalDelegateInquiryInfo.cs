/*
 * Holds the product identifiers (CAS, CB number, and CBSID as text), the quantity, and the port,
 * contact and source fields. Number is text while Unit is an int, so parsing the quantity is left
 * to the caller.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 国际站委托询价
    /// </summary>
    public class GlobalDelegateInquiryInfo
    {
        public string Cas { get; set; }
        public string ProductName { get; set; }
        public string CBNumber { get; set; }
        public string CBSID { get; set; }
        public string Number { get; set; }
        public int Unit { get; set; }
        public string PortDescribe { get; set; }
        public string Remark { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string UserName { get; set; }
        public string InquirySource { get; set; }
    }
}
