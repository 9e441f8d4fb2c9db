// Stands in for Aop.Api.Domain.AlipayTradeWapPayModel of the Alipay SDK: biz_content of alipay.trade.wap.pay.
namespace Aop.Api.Domain
{
    public class AlipayTradeWapPayModel
    {
        public string Body { get; set; }
        public string Subject { get; set; }
        public string TotalAmount { get; set; }
        public string OutTradeNo { get; set; }
        public string ProductCode { get; set; }
    }
}
