/*
 * One quoted offer in which Number and Unit are free text rather than a number or a unit object.
 * They sit beside a decimal Price, currency, purity, delivery days and a remark.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 海外询价的报价（Ification 为供应商那份询价的标识）
    /// </summary>
    public class Quote
    {
        public string Ification { get; set; }
        public decimal Price { get; set; }
        public string Currency { get; set; }
        public string Number { get; set; }
        public string Unit { get; set; }
        public string Purity { get; set; }
        public int DeliveryDay { get; set; }
        public string Remark { get; set; }
    }
}
