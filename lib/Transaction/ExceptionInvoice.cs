namespace Com.ZenmeTro.Transaction
{
    /// <summary>
    /// 发票
    /// </summary>
    public class ExceptionInvoice
    {
        public long Id { get; set; }
        public string InvoiceNo { get; set; }
    }
}
