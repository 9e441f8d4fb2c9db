/*
 * Exercises the buyer side of purchase-helper orders over HTTP: lists of orders waiting for
 * payment or delivery, delivery info, receipt, cancel, money and invoice pages, and building
 * orders from quotes. The constructor reloads the users and payment14 fixtures, and the
 * build-order tests add order14 on top. Most tests log in as the buyer and check HTML fragments or
 * JSON whose DataObj is a nested string. Some then read rows through Site.Scalar. A second client
 * logged in as the supplier checks that the buyer's data is not shown to it and that it cannot
 * change the buyer's orders.
 */
using System.Net;
using System.Text.Json;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>The buyer's purchase-helper orders: built from quotes; waiting for payment, waiting for delivery, delivered; delivery info, cancel, receipt.</summary>
    [Collection("payment14")] // shares the rows of tests/data/payment14.sql with OnlinePayTests
    public class PurchaseOrderTests
    {
        private const string Purchase = "/PurchaseHelper/Purchase/";
        private readonly Site _site = new Site();

        /// <summary>
        /// xUnit creates a new instance for each test, so the fixtures are reloaded before every
        /// test.
        /// </summary>
        public PurchaseOrderTests()
        {
            Site.Load("telvalio", "users");
            Site.Load("telvalio", "payment14");
        }

        /// <summary>
        /// Parses the envelope and then the JSON string held in DataObj, returning the inner root.
        /// </summary>
        private static JsonElement Data(string body) => JsonDocument.Parse(JsonDocument.Parse(body).RootElement.GetProperty("DataObj").GetString()).RootElement;

        [Fact]
        public async Task Orders_waiting_for_payment_list_their_lines_and_group_them_by_order()
        {
            await _site.Login("T4buyer", "Test1234abc");
            var (status, page) = await _site.Get(Purchase + "WaitPayment");
            Assert.Equal(HttpStatusCode.OK, status);
            // One row per line: parent order, sale order, line id, product and price, in that cell
            // order.
            Assert.Contains("<td>149001</td><td>1490011</td><td>14900111</td><td>T14丙酮</td><td>90.00</td>", page);
            Assert.DoesNotContain("T14乙酸乙酯", page);

            var rows = Data((await _site.Post(Purchase + "WaitPayment", ("cas", ""), ("page", "1"))).Body).GetProperty("rows");
            // The rows come grouped by parent order; Single requires exactly one group for 149001.
            var order = rows.EnumerateArray().Single(r => r.GetProperty("Parent").GetProperty("ParentSaleOrderId").GetInt64() == 149001);
            // The group total includes freight, as its PropertyString states, and comes from its
            // two lines.
            Assert.Equal(150.50m, order.GetProperty("TotalPayPrice").GetDecimal());
            Assert.Equal("含运费", order.GetProperty("PropertyString").GetString());
            Assert.Equal(2, order.GetProperty("Rows").GetArrayLength());
        }

        [Fact]
        public async Task WeChat_list_of_orders_waiting_for_payment_counts_unpaid_lines()
        {
            await _site.Login("T4buyer", "Test1234abc");
            Assert.Contains("T14甲苯", (await _site.Get(Purchase + "WaitPaymentWeiXin")).Body);
            // The WeChat listing filtered by CAS gives one order, with one logistics count and one
            // unpaid line.
            var all = Data((await _site.Post(Purchase + "WaitPaymentWeiXin", ("cas", "108-88-3"))).Body).GetProperty("listAll");
            Assert.Equal(1, all.GetArrayLength());
            Assert.Equal(1, all[0].GetProperty("wlcount").GetInt32());
            Assert.Equal(1, all[0].GetProperty("notPayStatuscount").GetInt32());
        }

        [Fact]
        public async Task Paid_orders_wait_for_delivery_until_shipped_and_show_the_shipment()
        {
            await _site.Login("T4buyer", "Test1234abc");
            var wait = (await _site.Get(Purchase + "WaitDeliveryPurchaseOrder")).Body;
            Assert.Contains("T14乙酸乙酯", wait);
            Assert.Contains("T14正己烷", wait);
            var done = (await _site.Get(Purchase + "AlreadyDeliveryPurchaseOrder")).Body;
            Assert.Contains("<td>T14INV001</td>", done);
            Assert.DoesNotContain("T14正己烷", done);
            // The pager arrives inside an escaped JSON string; removing the backslashes lets the
            // plain text match.
            Assert.Contains("\"pager\":{\"Page\":1", (await _site.Post(Purchase + "AlreadyDeliveryPurchaseOrder", ("page", "1"))).Body.Replace("\\", ""));

            var info = (await _site.Post(Purchase + "GetDeliveryInfo", ("id", "14900411"))).Body;
            Assert.Contains("\"NumberOfDelivery\":\"T14SF0001\"", info);
            Assert.Contains("顺丰速运", info);
            // The supplier account gets no tracking number for the buyer's line.
            var other = new Site();
            await other.Login("T4supplier", "Test1234abc");
            Assert.DoesNotContain("T14SF0001", (await other.Post(Purchase + "GetDeliveryInfo", ("id", "14900411"))).Body);
        }

        [Fact]
        public async Task Buyer_confirms_receipt_of_a_shipped_line_and_cancels_an_unpaid_order()
        {
            // The supplier tries to cancel the buyer's order first; the Status that is still 0
            // shows that the attempt changed nothing.
            var other = new Site();
            await other.Login("T4supplier", "Test1234abc");
            await other.Post(Purchase + "CancelPurchase", ("saleOrderId", "1490031"));
            Assert.Equal("0", Convert.ToString(Site.Scalar("telvalio", "SELECT Status FROM PurchaseHelperSaleOrder WHERE SaleOrderId=1490031")));
            await _site.Login("T4buyer", "Test1234abc");
            // Confirming receipt sets ReceiveStatus to 1 on the shipped line.
            await _site.Post(Purchase + "ConfirmReceiveGoods", ("id", "14900411"));
            Assert.Equal("1", Convert.ToString(Site.Scalar("telvalio", "SELECT ReceiveStatus FROM PurchaseOrderItem WHERE PurchaseOrderItemID=14900411")));

            // The buyer's own cancel answers with the order id and sets Status to 1, and the
            // order's product drops out of WaitPayment.
            Assert.Contains("1490031", (await _site.Post(Purchase + "CancelPurchase", ("saleOrderId", "1490031"))).Body);
            Assert.Equal("1", Convert.ToString(Site.Scalar("telvalio", "SELECT Status FROM PurchaseHelperSaleOrder WHERE SaleOrderId=1490031")));
            Assert.DoesNotContain("T14苯", (await _site.Get(Purchase + "WaitPayment")).Body);
        }

        [Fact]
        public async Task Order_lists_need_a_login()
        {
            // Uses the raw HttpClient so that the redirect response and its Location header can be
            // inspected.
            var response = await _site.Http.GetAsync(Purchase + "WaitPayment");
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Contains("Login", response.Headers.Location.ToString());
        }
    
        [Fact]
        public async Task Money_manager_filters_the_account_statement_by_type_date_amount_and_destination()
        {
            await _site.Login("T4buyer", "Test1234abc");
            Assert.Equal(HttpStatusCode.OK, (await _site.Get(Purchase + "MoneyManager")).Status);
            // searchType 1 with a date range keeps only the recharge entry, and the pager total is
            // 1.
            var body = (await _site.Post(Purchase + "MoneyManager", ("searchType", "1"), ("datebegin", "2026-01-01"), ("dateend", "2026-02-01"), ("page", "1"))).Body;
            Assert.Contains("\"Summary\":\"T14充值\"", body);
            Assert.DoesNotContain("T14退款", body);
            Assert.Contains("\"Total\":1", body);
            // searchType 0 with a minimum amount of 50 and destination 2 returns the order payment
            // and not the recharge.
            body = (await _site.Post(Purchase + "MoneyManager", ("searchType", "0"), ("moneybegin", "50"), ("towhere", "2"))).Body;
            Assert.Contains("T14订单149004付款", body);
            Assert.DoesNotContain("T14充值", body);
        }

        [Fact]
        public async Task Substitute_payments_and_shared_members_of_the_buyer()
        {
            await _site.Login("T4buyer", "Test1234abc");
            Assert.Contains("\"PayUserName\":\"T4supplier\",\"SaleOrderId\":1490041", (await _site.Get(Purchase + "GetSubstitutePayment")).Body);
            Assert.Contains("T4供应有限公司", (await _site.Get(Purchase + "GetShareUserInfo?user=T4buyer")).Body);
            // The page must show the date one year before now in yyyy-MM-dd, so this depends on
            // the local clock at test time.
            Assert.Contains(DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd"), (await _site.Get(Purchase + "MoneyManagerAll")).Body);
        }
    
        /// <summary>
        /// Rebuilds the member key the server issues: MD5 over the UTF-8 bytes of "T4buyer|" plus
        /// the value, as uppercase hex; for example, Key("T14INV001") hashes "T4buyer|T14INV001".
        /// </summary>
        private static string Key(string value) =>
            Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes("T4buyer|" + value)));

        [Fact]
        public async Task Invoice_manager_lists_lines_to_invoice_being_invoiced_invoiced_and_exception_invoices()
        {
            await _site.Login("T4buyer", "Test1234abc");
            Assert.Contains("（全部 3）", (await _site.Get(Purchase + "InvoiceManager")).Body);
            // searchType 0 to 3 selects the tab; .Result blocks on the call, and backslashes are
            // removed because the JSON is nested in a string.
            string Post(int type) => _site.Post(Purchase + "InvoiceManager", ("searchType", type.ToString()), ("page", "1"), ("date", "0")).Result.Body.Replace("\\", "");
            var billing = Post(0);
            Assert.Contains("\"SaleOrderItemId\":14900511,\"ProductName\":\"T14氯仿\"", billing);
            Assert.Contains("\"CanBillAmount\":45.00,\"BillingAmount\":30.00,\"BilledAmount\":30.00", billing);
            // Each line carries a key built from its own id, matching Key.
            Assert.Contains("\"idspasskey\":\"" + Key("14900511") + "\"", billing);
            Assert.Contains("T14正己烷", Post(1));
            Assert.Contains("\"InvoicesNo\":\"T14INV001\",\"InvoiceNoPassKey\":\"" + Key("T14INV001") + "\"", Post(2));
            Assert.Contains("\"ExceptionReason\":\"T14抬头有误\"", Post(3));
        }

        [Fact]
        public async Task Invoice_numbers_and_detail_open_only_with_the_members_key()
        {
            await _site.Login("T4buyer", "Test1234abc");
            // The key covers the comma-joined ids exactly as they are posted.
            var numbers = (await _site.Post(Purchase + "GetCustomerOrderDetailInvoiceNo", ("ids", "14900411,14900412"), ("key", Key("14900411,14900412")))).Body;
            Assert.Contains("\"OrderDetailId\":14900411,\"ProductName\":\"T14乙酸乙酯\",\"InvoicesNo\":\"T14INV001\"", numbers);
            // A wrong key gets an empty body instead of an error.
            Assert.Equal("", (await _site.Post(Purchase + "GetCustomerOrderDetailInvoiceNo", ("ids", "14900411"), ("key", "T14bad"))).Body);

            var (status, detail) = await _site.Get(Purchase + "InvoiceManagerDetail?no=T14INV001&key=" + Key("T14INV001"));
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("<td>T14INV001</td><td>T4采购有限公司</td><td>30.00</td><td>正常</td>", detail);
            // The detail page shows the normal status and a True flag for this invoice.
            Assert.Contains("<td>True</td>", detail);
            // A wrong key redirects back to the invoice list.
            var response = await _site.Http.GetAsync(Purchase + "InvoiceManagerDetail?no=T14INV001&key=T14bad");
            Assert.Equal("/PurchaseHelper/Purchase/InvoiceManager", response.Headers.Location.ToString());
            Assert.Contains("\"ShareUserName\":\"T4supplier\"", (await _site.Get(Purchase + "GetInvoiceShareUser?invoiceno=T14INV001")).Body);
        }
    
        [Fact]
        public async Task Order_from_quotes_makes_one_unpaid_sale_order_per_supplier_with_its_freight()
        {
            // order14 adds the quotes, addresses and invoice data that the build-order tests need.
            Site.Load("telvalio", "order14");
            await _site.Login("T4buyer", "Test1234abc");
            // The id holds two quote pairs joined by '-', with each pair split by '|' (escaped
            // here as %7C).
            var (status, page) = await _site.Get(Purchase + "BuildPurchaseOrder/149101%7C149101-149102%7C149102?isTax=true");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("<td>T14订购丙酮</td><td>67-64-1</td><td>T4供应有限公司</td><td>149101</td><td>500ml</td><td>2</td><td>含税</td><td>100.00</td>", page);
            Assert.Contains("<option value=\"149101\">T14开票公司 91000000000014</option>", page);
            // Freight for the same quotes and address comes back as the plain text 20.00.
            Assert.Equal("20.00", (await _site.Get(Purchase + "GetFreight?id=149101%7C149101-149102%7C149102&PurchaseHelperGoodsRecipientAddressID=149101")).Body);

            var (_, body) = await _site.Post(Purchase + "BuildPurchaseOrder", ("id", "149101|149101-149102|149102"), ("InvoiceTypeId", "1"), ("RecipientAddressId", "149101"), ("InvoiceId", "149101"), ("CouponsStr", ""));
            Assert.Contains("\"Code\":0", body);
            const string orders = "FROM PurchaseHelperSaleOrder s JOIN PurchaseHelperSaleOrderPayment p ON p.SaleOrderId=s.SaleOrderId WHERE s.GoodsRecipientAddressId=149101 AND s.User_Name='T4buyer'";
            // The result is one parent order and two payments, one per supplier sale order.
            Assert.Equal("1 2", Convert.ToString(Site.Scalar("telvalio", "SELECT CONCAT(COUNT(DISTINCT s.ParentSaleOrderId), ' ', COUNT(*)) " + orders)));
            // Both payments start unpaid; 212.00 is that supplier's 200.00 product line plus its
            // 12.00 freight line, checked below.
            Assert.Equal("212.00|48.00", Convert.ToString(Site.Scalar("telvalio", "SELECT GROUP_CONCAT(p.ReceivPrice ORDER BY p.ReceivPrice DESC SEPARATOR '|') " + orders + " AND p.PayStatus='未付款'")));
            Assert.Equal("T14订购丙酮 200.00,运费 12.00", Convert.ToString(Site.Scalar("telvalio", "SELECT GROUP_CONCAT(CONCAT(i.ProductName, ' ', i.PayPrice) ORDER BY i.PurchaseOrderItemID) FROM PurchaseOrderItem i JOIN PurchaseHelperSaleOrder s ON s.SaleOrderId=i.SaleOrderId WHERE s.GoodsRecipientAddressId=149101 AND i.Owner='T4supplier'")));

            // a coupon worth more than the lines it covers brings them to 0, not below
            await _site.Post(Purchase + "BuildPurchaseOrder", ("id", "149101|149101-149102|149102"), ("InvoiceTypeId", "1"), ("RecipientAddressId", "149101"), ("InvoiceId", "149101"),
                ("CouponsStr", "[{\"Owner\":\"sales@store.example\",\"BusinessMode\":32,\"CouponAmountMoney\":1000}]"));
            // Both orders built in this test use address 149101, so MIN spans the first order as
            // well.
            Assert.Equal("0.00", Convert.ToString(Site.Scalar("telvalio", "SELECT MIN(i.PayPrice) FROM PurchaseOrderItem i JOIN PurchaseHelperSaleOrder s ON s.SaleOrderId=i.SaleOrderId WHERE s.GoodsRecipientAddressId=149101")));
        }

        [Fact]
        public async Task Order_without_invoice_type_or_usable_address_is_refused()
        {
            Site.Load("telvalio", "order14");
            await _site.Login("T4buyer", "Test1234abc");
            var (_, body) = await _site.Post(Purchase + "BuildPurchaseOrder", ("id", "149101|149101"), ("InvoiceTypeId", "0"), ("RecipientAddressId", "149102"), ("InvoiceId", "0"));
            Assert.Contains("请选择发票类型\\u003cbr /\\u003e请选择收货地址", body);
            (_, body) = await _site.Post(Purchase + "BuildPurchaseOrder", ("id", "149101|149101"), ("InvoiceTypeId", "1"), ("RecipientAddressId", "149101"), ("InvoiceId", "0"));
            Assert.Contains("请选择开票信息", body);
            (_, body) = await _site.Post(Purchase + "BuildPurchaseOrder", ("id", "149199|149199"), ("InvoiceTypeId", "1"), ("RecipientAddressId", "149101"), ("InvoiceId", "149101"));
            Assert.Contains("错误询价信息", body);
            (_, body) = await _site.Post(Purchase + "BuildPurchaseOrder", ("id", "149101|149102"), ("InvoiceTypeId", "1"), ("RecipientAddressId", "149101"), ("InvoiceId", "149101"));
            Assert.Contains("错误询价信息", body);
            // None of the refused requests created a sale order for the address.
            Assert.Equal("0", Convert.ToString(Site.Scalar("telvalio", "SELECT COUNT(*) FROM PurchaseHelperSaleOrder WHERE GoodsRecipientAddressId=149101")));
        }
    }
}
