/*
 * Invoice record with a long Id and a decimal Amount. InvoiceDate is kept as text, so any date
 * parsing is left to the caller.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 异常发票
    /// </summary>
    public class ExceptionInvoiceViewModel
    {
        public long Id { get; set; }
    
        public string InvoiceNo { get; set; }
        public string InvoiceTitle { get; set; }
        public decimal Amount { get; set; }
        public string ExceptionReason { get; set; }
        public string InvoiceDate { get; set; }
    }
}
