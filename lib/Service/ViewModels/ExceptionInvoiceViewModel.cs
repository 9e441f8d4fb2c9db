namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 异常发票
    /// </summary>
    public class ExceptionInvoiceViewModel
    {
        public long Id { get; set; }
    }
}
