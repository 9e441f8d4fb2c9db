/*
 * One quoted line: decimal Price and DisCountPrice with a currency string, delivery days, a float
 * amount and an int count, tax and stock flags, purity text and the package unit object. No
 * property has a default.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 报价明细
    /// </summary>
    public class ItemsOfQuotationContractViewModel
    {
        public long Id { get; set; }
        public decimal Price { get; set; }
        public decimal DisCountPrice { get; set; }
        public string Currency { get; set; }
        public int DeliveryDay { get; set; }
        public float Number { get; set; }
        public int Qty { get; set; }
        public bool IsTax { get; set; }
        public bool IsStock { get; set; }
        public string Purity { get; set; }
        public PackAgeUnitOfInquiryProductViewModel PackAgeUnitOfInquiryProduct { get; set; }
    }
}
