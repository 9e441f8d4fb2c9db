/*
 * Billing details for one invoice header. PurchaseHelperBillingInfoID is -1 after either
 * constructor, because the two-argument one chains to this() before it sets company name and
 * owner.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 开票信息（发票抬头）
    /// </summary>
    public class InvoiceViewModel
    {
        public InvoiceViewModel()
        {
            // Runs before any caller-supplied value, so the id reads -1 rather than the default 0
            // until it is assigned explicitly.
            this.PurchaseHelperBillingInfoID = -1;
        }

        public InvoiceViewModel(string companyName, string owner)
            : this()
        {
            this.CompanyName = companyName;
            this.Owner = owner;
        }

        public long PurchaseHelperBillingInfoID { get; set; }
        /// <summary>0 普通发票 1 增值税专用发票</summary>
        public int BillingType { get; set; }
        public string CompanyName { get; set; }
        public string TaxNumber { get; set; }
        public string RegisteredAddress { get; set; }
        public string RegisteredPhone { get; set; }
        public string BankName { get; set; }
        public string BankAccount { get; set; }
        public bool Default { get; set; }
        public string Owner { get; set; }
    }
}
