// Stands in for Aop.Api.Response.AlipayTradeWapPayResponse of the Alipay SDK: Body holds the page that opens the cashier.
namespace Aop.Api.Response
{
    public class AlipayTradeWapPayResponse
    {
        public string Body { get; set; }
    }
}
