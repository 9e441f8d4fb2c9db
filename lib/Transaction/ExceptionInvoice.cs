/*
 * Plain invoice record built from invoice query rows; State holds the stored state code and
 * ExceptionReason the text kept with it.
 */
using System;

namespace Com.ZenmeTro.Transaction
{
    /// <summary>
    /// 发票
    /// </summary>
    public class ExceptionInvoice
    {
        public long Id { get; set; }
        public string InvoiceNo { get; set; }
    
        public string InvoiceTitle { get; set; }
        public decimal Amount { get; set; }
        public int State { get; set; }
        public string ExceptionReason { get; set; }
        public DateTime InvoiceDate { get; set; }
    }
}
