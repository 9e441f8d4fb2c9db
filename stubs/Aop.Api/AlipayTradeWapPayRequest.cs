// Stands in for Aop.Api.Request.AlipayTradeWapPayRequest of the Alipay SDK (alipay.trade.wap.pay).
using Aop.Api.Domain;

namespace Aop.Api.Request
{
    public class AlipayTradeWapPayRequest
    {
        public string ReturnUrl { get; private set; }
        public string NotifyUrl { get; private set; }
        public AlipayTradeWapPayModel BizModel { get; private set; }

        public void SetReturnUrl(string returnUrl) { ReturnUrl = returnUrl; }
        public void SetNotifyUrl(string notifyUrl) { NotifyUrl = notifyUrl; }
        public void SetBizModel(AlipayTradeWapPayModel bizModel) { BizModel = bizModel; }
    }
}
