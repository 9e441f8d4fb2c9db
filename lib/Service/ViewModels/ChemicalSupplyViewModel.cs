/*
 * Supply listing row. Id and SupplierId are strings while CBSID is an int, unlike
 * GlobalDelegateInquiryInfo where CBSID is a string. Price, package and InputTime are plain text.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalSupplyViewModel
    {
        public string Id { get; set; }
        public string CBNumber { get; set; }
        public string ProductName { get; set; }
        public string Cas { get; set; }
        public string SupplierId { get; set; }
        public string SupplierName { get; set; }
        public string Purity { get; set; }
        public string Package { get; set; }
        public string Price { get; set; }
        public string Content { get; set; }
        public string InputTime { get; set; }

        public int CBSID { get; set; }
    }
}
