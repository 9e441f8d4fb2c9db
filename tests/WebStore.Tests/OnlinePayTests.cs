using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>Online payment of purchase-helper orders (/PurchaseHelper/OnlinePay): WeChat H5 and JSAPI, Alipay WAP, their returns, private payment.</summary>
    [Collection("payment14")] // shares the rows of tests/data/payment14.sql with PurchaseOrderTests
    public class OnlinePayTests
    {
        private const string Pay = "/PurchaseHelper/OnlinePay/";
        private readonly Site _site = new Site();
        /// <summary>
        /// A single gateway client with redirects turned off, so tests can read the Location the
        /// gateway sends instead of following it.
        /// </summary>
        private static readonly HttpClient Gateway = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri("http://127.0.0.1:8090") };

        /// <summary>
        /// Both data sets are reloaded before every test, and the refusal test's count of zero 149%
        /// payment orders depends on this reload having cleared orders written by earlier tests.
        /// </summary>
        public OnlinePayTests()
        {
            Site.Load("telvalio", "users");
            Site.Load("telvalio", "payment14");
        }

        private static JsonElement Json(string body) => JsonDocument.Parse(body).RootElement;

        private static string PaymentOrder(string id, string column) =>
            Convert.ToString(Site.Scalar("telvalio", $"SELECT {column} FROM OnlinePaymentOrder WHERE OnlinePaymentOrderId=@id", ("@id", id)));

        [Fact]
        public async Task WeChat_H5_payment_order_stays_unpaid_until_WeChat_reports_it_paid()
        {
            // Sale order 149001 at 150.50 yields a payment order whose OrderNumber joins 1490011
            // and 1490012 with '|', and whose TotalAmount reads back as 150.50.
            var (_, body) = await _site.Post(Pay + "WeiXinH5Pay", ("saleOrderId", "149001"), ("amount", "150.50"), ("idType", "1"), ("payType", "0"), ("payMode", ""));
            var data = Json(body).GetProperty("DataObj");
            string id = data.GetProperty("orderId").GetString();
            Assert.StartsWith("http://127.0.0.1:8090/wxpay/mweb?prepay_id=", data.GetProperty("mweb_url").GetString());
            Assert.Equal("1490011|1490012", PaymentOrder(id, "OrderNumber"));
            Assert.Equal("150.50", PaymentOrder(id, "TotalAmount"));

            // Before the gateway reports payment, the return call only echoes the id and leaves
            // Status at 1, and the completion redirect goes to WaitPayment.
            Assert.Contains(id, (await _site.Post(Pay + "WeiXinReturnUrl", ("OnlinePaymentOrderId", id))).Body);
            Assert.Equal("1", PaymentOrder(id, "Status"));
            Assert.Equal("/PurchaseHelper/Purchase/WaitPayment", (await _site.Http.GetAsync(Pay + "PayCompleteTransfer?OnlinePaymentOrderId=" + id)).Headers.Location.ToString());

            // After the gateway marks the trade paid, the same return call moves Status to 2 and
            // both sale-order payment rows to paid, and the completion redirect switches to
            // WaitDeliveryPurchaseOrder.
            Assert.Equal("SUCCESS", await Gateway.GetStringAsync("/wxpay/pay?out_trade_no=" + id));
            await _site.Post(Pay + "WeiXinReturnUrl", ("OnlinePaymentOrderId", id));
            Assert.Equal("2", PaymentOrder(id, "Status"));
            Assert.Equal("2", Convert.ToString(Site.Scalar("telvalio", "SELECT COUNT(*) FROM PurchaseHelperSaleOrderPayment WHERE SaleOrderId IN (1490011, 1490012) AND PayStatus='已付款'")));
            Assert.Equal("/PurchaseHelper/Purchase/WaitDeliveryPurchaseOrder", (await _site.Http.GetAsync(Pay + "PayCompleteTransfer?OnlinePaymentOrderId=" + id)).Headers.Location.ToString());
        }

        [Fact]
        public async Task WeChat_JSAPI_payment_gives_the_pay_parameters_in_WeChat()
        {
            // Adds a wxOAuth2 cookie holding token and open id at the site root. Without it the
            // same request is refused, as the next test shows.
            _site.Cookies.Add(new Uri(Site.Root), new Cookie("wxOAuth2", "AccessToken=T14token&RefreshToken=T14refresh&OpenId=T14openid"));
            var (_, body) = await _site.Post(Pay + "WeiXinPay", ("saleOrderId", "149002"), ("amount", "120.00"), ("idType", "1"));
            var data = Json(body).GetProperty("DataObj");
            Assert.Contains("prepay_id=wx", data.GetProperty("WxJsApiParameters").GetString());
            Assert.Equal("1490021", PaymentOrder(data.GetProperty("OnlinePaymentOrderId").GetString(), "OrderNumber"));
        }

        [Fact]
        public async Task WeChat_JSAPI_payment_outside_WeChat_is_refused()
        {
            var (_, body) = await _site.Post(Pay + "WeiXinPay", ("saleOrderId", "149002"), ("amount", "120.00"), ("idType", "1"));
            Assert.Equal("请在微信中打开", Json(body).GetProperty("Msg").GetString());
        }

        [Fact]
        public async Task Alipay_WAP_return_marks_the_order_paid_only_when_Alipay_signed_it()
        {
            var (_, body) = await _site.Post(Pay + "WapPayH5", ("saleOrderId", "149002"), ("amount", "120.00"), ("idType", "1"), ("payType", "0"), ("payMode", "alipay"));
            string form = Json(body).GetProperty("DataObj").GetString();
            Assert.Contains("action='http://127.0.0.1:8090/gateway.do", form);
            // Collects each name/value pair of the returned form with its value HTML-decoded, then
            // takes out_trade_no from the biz_content JSON as the payment order id. Posting those
            // fields to the gateway must answer WAIT_BUYER_PAY.
            var fields = Regex.Matches(form, "name='([^']+)' value='([^']*)'").ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            string id = Regex.Match(fields["biz_content"], "\"out_trade_no\":\"(\\d+)\"").Groups[1].Value;
            Assert.Contains("WAIT_BUYER_PAY", await (await Gateway.PostAsync("/gateway.do", new FormUrlEncodedContent(fields))).Content.ReadAsStringAsync());

            // A return with a forged sign is rejected, and Status stays 1.
            Assert.Equal("支付失败", (await _site.Get(Pay + "WapPayH5_LNKKReturnUrl?out_trade_no=" + id + "&trade_no=1&total_amount=120.00&seller_id=1&sign=forged")).Body);
            Assert.Equal("1", PaymentOrder(id, "Status"));

            // The gateway's redirect after paying names the LNKK return path. The same signed
            // query is rejected on WapPayH5ReturnUrl and is accepted when sent to the path the
            // gateway named.
            var back = (await Gateway.GetAsync("/alipay/pay?out_trade_no=" + id)).Headers.Location;
            Assert.Equal("/PurchaseHelper/OnlinePay/WapPayH5_LNKKReturnUrl", back.AbsolutePath);
            Assert.Equal("支付失败", (await _site.Get(Pay + "WapPayH5ReturnUrl" + back.Query)).Body);
            Assert.Equal("1", PaymentOrder(id, "Status"));
            // Following that redirect marks the order paid with OnlinePayChannelId 2, marks sale
            // order 1490021's payment as paid, and redirects to PayCompleteTransfer for this id.
            var response = await _site.Http.GetAsync(back.PathAndQuery);
            Assert.Equal("/PurchaseHelper/OnlinePay/PayCompleteTransfer?OnlinePaymentOrderId=" + id, response.Headers.Location.ToString());
            Assert.Equal("2", PaymentOrder(id, "Status"));
            Assert.Equal("2", PaymentOrder(id, "OnlinePayChannelId"));
            Assert.Equal("已付款", Convert.ToString(Site.Scalar("telvalio", "SELECT PayStatus FROM PurchaseHelperSaleOrderPayment WHERE SaleOrderId=1490021")));
        }

        /// <summary>
        /// Each case is refused before any payment order is written. The cases are a wrong amount
        /// (150 where the H5 test above pays 150.50 for the same order), two orders that cannot be
        /// paid online, and an unknown order.
        /// </summary>
        [Theory]
        [InlineData("149001", "150", "支付金额错误")]
        [InlineData("149003", "80.00", "示例公司暂不支持在线支付")]
        [InlineData("149004", "60.00", "订单状态错误")]
        [InlineData("149999", "1", "订单未找到")]
        public async Task Payment_of_a_wrong_amount_or_an_order_that_cannot_be_paid_online_is_refused(string id, string amount, string message)
        {
            var (_, body) = await _site.Post(Pay + "WapPayH5", ("saleOrderId", id), ("amount", amount), ("idType", "1"), ("payType", "0"), ("payMode", "alipay"));
            Assert.Equal(message, Json(body).GetProperty("Msg").GetString());
            // LIKE '149%' matches any OrderNumber built from these sale orders, such as
            // 1490011|1490012, so a count of 0 shows that nothing was written.
            Assert.Equal("0", Convert.ToString(Site.Scalar("telvalio", "SELECT COUNT(*) FROM OnlinePaymentOrder WHERE OrderNumber LIKE '149%'")));
        }

        [Fact]
        public async Task Private_payment_records_a_payment_order_and_shows_the_buyer_company()
        {
            // With payType 1 the answer is a URL to PrivatePayment carrying mode, order id,
            // amount, id type and an empty CompanyName, instead of a gateway URL.
            var (_, body) = await _site.Post(Pay + "WeiXinH5Pay", ("saleOrderId", "149001"), ("amount", "150.50"), ("idType", "1"), ("payType", "1"), ("payMode", "wxpay"));
            string url = Json(body).GetProperty("DataObj").GetProperty("url").GetString();
            Assert.Equal("/PurchaseHelper/OnlinePay/PrivatePayment?payMode=wxpay&payOrderId=149001&amount=150.50&idType=1&CompanyName=", url);
            var (status, page) = await _site.Get(url);
            Assert.Equal(HttpStatusCode.OK, status);
            // The page fills in the buyer company even though the URL passes CompanyName empty.
            Assert.Contains("T4采购有限公司", page);
            Assert.Contains("￥150.50", page);
            // The recorded payment order is found by its joined OrderNumber and Description, and
            // must have OnlinePayChannelId 6.
            Assert.Equal("6", Convert.ToString(Site.Scalar("telvalio", "SELECT OnlinePayChannelId FROM OnlinePaymentOrder WHERE OrderNumber='1490011|1490012' AND Description='对私支付'")));
        }
    }
}
