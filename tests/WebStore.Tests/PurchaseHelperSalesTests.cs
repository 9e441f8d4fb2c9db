/*
 * Exercises the supplier side of the purchase helper over HTTP: inquiry tasks to quote, global
 * inquiries, shipping, product entry and supplier reports. Most tests load the users and sales16
 * fixture sets, log in as the supplier and call actions under the Sales route. They then check the
 * rendered page or the JSON envelope (Code, Msg, DataObj). They also read back the rows the action
 * wrote through Db. Each test starts from a freshly loaded fixture, so no test depends on another
 * test having run first.
 */
using System.Net;
using System.Text.Json;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>Purchase helper, supplier side: quote tasks, global quoting, shipping, products and reports (issue 16).</summary>
    public class PurchaseHelperSalesTests
    {
        /// <summary>
        /// Route prefix that every action name in this class is appended to.
        /// </summary>
        private const string Sales = "/PurchaseHelper/Sales/";
        /// <summary>
        /// One client per test instance; it carries the login cookie between the calls of a test.
        /// </summary>
        private readonly Site _site = new Site();

        /// <summary>
        /// The fixture sets must be loaded before Login, because the supplier account used here
        /// comes from them.
        /// </summary>
        private async Task LoginSupplier()
        {
            Site.Load("telvalio", "users");
            Site.Load("telvalio", "sales16");
            await _site.Login("T16supplier", "Test1234abc");
        }

        /// <summary>
        /// Parses a response body as JSON and returns its root, used to read the Code, Msg and
        /// DataObj fields.
        /// </summary>
        private static JsonElement Answer(string body) => JsonDocument.Parse(body).RootElement;

        /// <summary>
        /// Runs a single-value SQL query against the same database the fixtures are loaded into, so
        /// assertions see the rows the endpoints wrote.
        /// </summary>
        private static object Db(string sql) => Site.Scalar("telvalio", sql);

        [Fact]
        public async Task Quote_task_lists_show_the_waiting_and_the_quoted_tasks()
        {
            await LoginSupplier();
            // The GET renders the waiting list as HTML; the same action answers a POST with JSON
            // filtered by CAS number.
            var (status, body) = await _site.Get(Sales + "InquiryOrderManager_WaitQuatation");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("T16待报价酸", body);
            Assert.Contains("10g", body);
            Assert.Contains("AddQuatation?taskId=169003", body);
            // An already quoted task must not appear among the waiting ones; it shows only on the
            // Quatation page checked below.
            Assert.DoesNotContain("T16已报价醇", body);
            var (_, json) = await _site.Post(Sales + "InquiryOrderManager_WaitQuatation", ("cas", "169-00-3"));
            // DataObj is itself a JSON string, so it is parsed a second time to reach the list.
            var list = JsonDocument.Parse(Answer(json).GetProperty("DataObj").GetString()).RootElement.GetProperty("list");
            // Single fails unless exactly one task matches the CAS filter, so this also checks
            // that the filter excludes the other tasks.
            Assert.Equal(169003, list.EnumerateArray().Single().GetProperty("Id").GetInt64());
            (_, body) = await _site.Get(Sales + "InquiryOrderManager_Quatation");
            Assert.Contains("T16已报价醇", body);
            Assert.Contains("1688.00 CNY", body);
        }

        [Fact]
        public async Task Quote_pages_need_login()
        {
            var (status, _) = await _site.Get(Sales + "InquiryOrderManager_WaitQuatation");
            // Without a login, both the page and the JSON save action answer with a redirect
            // rather than serving content.
            Assert.Equal(HttpStatusCode.Redirect, status);
            (status, _) = await _site.Post(Sales + "SaveQuation_global", ("content", "{\"Ification\":\"T16IF-WAIT\",\"Price\":1}"));
            Assert.Equal(HttpStatusCode.Redirect, status);
        }

        [Fact]
        public async Task Add_quotation_page_shows_the_task_delivery_ways_invoice_types_and_units()
        {
            await LoginSupplier();
            var (_, body) = await _site.Get(Sales + "AddQuatation?taskId=169001");
            Assert.Contains("T16要快", body);
            // Delivery way 2 is listed as 自提; the quotation test below relies on the same id to
            // store that name.
            Assert.Contains("2 自提", body);
            Assert.Contains("1 增值税专用发票", body);
            Assert.Contains("name=\"qj\"", body);
            (_, body) = await _site.Get(Sales + "AddQuatation?taskId=169999");
            Assert.Contains("没有该询价任务", body);
        }

        [Fact]
        public async Task Supplier_quotation_stores_the_quotation_and_marks_the_task_quoted()
        {
            await LoginSupplier();
            // A complete quotation: task id, delivery way, invoice type and one item with price,
            // currency, quantity and package unit.
            var qj = "{\"Taskid\":169001,\"DelieryWay\":{\"Id\":2},\"InvoiceTypeOfInquiry\":{\"Id\":1},\"Items\":[{\"Price\":520.5,\"Currency\":\"CNY\",\"DeliveryDay\":3,\"Number\":10,\"Qty\":1,\"IsTax\":true,\"IsStock\":true,\"Purity\":\"98%\",\"PackAgeUnitOfInquiryProduct\":{\"Id\":1}}]}";
            var (_, body) = await _site.Post(Sales + "SupplierQuotation", ("qj", qj));
            Assert.Equal(0, Answer(body).GetProperty("Code").GetInt32());
            // Only the delivery way id was posted; the stored name is looked up from it.
            Assert.Equal("自提", Db("SELECT DelieryWayName FROM PurchaseHelperQuotation WHERE TaskOfInquiryID = 169001"));
            // Assert.Equal compares decimals by value, so the posted 520.5 matches the stored
            // 520.50.
            Assert.Equal(520.50m, Db("SELECT i.Price FROM PurchaseHelperQuotationItem i JOIN PurchaseHelperQuotation q ON q.PurchaseHelperQuotationID = i.PurchaseHelperQuotationID WHERE q.TaskOfInquiryID = 169001"));
            // Quoting sets TaskStatus to 1 and also sets InquiryStatus to 1 on the linked inquiry
            // row, so both tables are checked.
            Assert.Equal(1, Convert.ToInt32(Db("SELECT TaskStatus FROM TaskOfInquiry WHERE TaskOfInquiryID = 169001")));
            Assert.Equal(1, Convert.ToInt32(Db("SELECT InquiryStatus FROM PurchaseHelperInquireList WHERE PurchaseHelperInquireListID = 169001")));
        }

        [Fact]
        public async Task Supplier_quotation_refuses_missing_fields_other_suppliers_tasks_and_bad_json()
        {
            await LoginSupplier();
            var (_, body) = await _site.Post(Sales + "SupplierQuotation", ("qj", "{\"Taskid\":169003}"));
            // With only a task id, every missing part is reported in one message: delivery way,
            // invoice, then quote, joined by <br />.
            Assert.Equal("配送方式不能为空<br />发票不能为空<br />报价不能为空", Answer(body).GetProperty("Msg").GetString());
            (_, body) = await _site.Post(Sales + "SupplierQuotation", ("qj", "{\"Taskid\":0}"));
            // Task id 0 is refused before the field checks run, with its own message.
            Assert.Equal("没有提供该报价的询价任务", Answer(body).GetProperty("Msg").GetString());
            (_, body) = await _site.Post(Sales + "SupplierQuotation", ("qj", "{\"Taskid\":169004,\"DelieryWay\":{\"Id\":1},\"InvoiceTypeOfInquiry\":{\"Id\":1},\"Items\":[{\"Price\":1}]}"));
            Assert.Equal(-1, Answer(body).GetProperty("Code").GetInt32());
            // The refusal must leave no quotation row behind.
            Assert.Equal(0, Convert.ToInt32(Db("SELECT COUNT(*) FROM PurchaseHelperQuotation WHERE TaskOfInquiryID = 169004")));
            (_, body) = await _site.Post(Sales + "SupplierQuotation", ("qj", "{oops"));
            // Unparseable JSON is reported through DataObj, not Msg.
            Assert.Equal("报价失败", Answer(body).GetProperty("DataObj").GetString());
        }

        [Fact]
        public async Task Cancel_quotation_gives_up_the_task()
        {
            await LoginSupplier();
            var (_, body) = await _site.Post(Sales + "CancelQuatation", ("taskId", "169003"));
            Assert.Equal(0, Answer(body).GetProperty("Code").GetInt32());
            // Cancelling sets TaskStatus to 2, and the task then drops out of the waiting list.
            Assert.Equal(2, Convert.ToInt32(Db("SELECT TaskStatus FROM TaskOfInquiry WHERE TaskOfInquiryID = 169003")));
            (_, body) = await _site.Get(Sales + "InquiryOrderManager_WaitQuatation");
            Assert.DoesNotContain("T16要取消的酯", body);
        }

        [Fact]
        public async Task Global_inquiry_lists_show_waiting_quoted_and_cancelled_inquiries()
        {
            await LoginSupplier();
            // Each pair holds an action suffix and a text that its page must show; the listings
            // run in pairs: waiting, quoted and cancelled.
            foreach (var (action, product) in new[] { ("CustomerWaitQuote_Global", "T16 Global Acid"), ("WaitQuatationEn", "T16 Port of Hamburg"),
                ("CustomerQuote_Global", "T16 Global Alcohol"), ("QuatationEn", "T16 Global Alcohol"), ("CustomerCancelQuote_Global", "T16 Global Ester"), ("CancelQuoteEn", "T16 Global Ester") })
            {
                var (_, body) = await _site.Get(Sales + "InquiryOrderManager_" + action);
                Assert.Contains(product, body);
            }
            // Filtering by CAS returns the waiting inquiry with its identification string, which
            // the save tests below also use.
            var (_, json) = await _site.Post(Sales + "InquiryOrderManager_CustomerWaitQuote_Global", ("cas", "16-99-1"));
            var data = JsonDocument.Parse(Answer(json).GetProperty("DataObj").GetString()).RootElement;
            Assert.Equal("T16IF-WAIT", data.GetProperty("list")[0].GetProperty("Ification").GetString());
            (_, json) = await _site.Post(Sales + "InquiryOrderManager_WaitQuatationEn");
            Assert.Equal(2, JsonDocument.Parse(Answer(json).GetProperty("DataObj").GetString()).RootElement.GetProperty("PagerSetting").GetProperty("Total").GetInt32());
            (_, json) = await _site.Post(Sales + "InquiryOrderManager_CustomerQuote_Global_P");
            Assert.Contains("T16IF-QUOTED", Answer(json).GetProperty("DataObj").GetString());
        }

        [Fact]
        public async Task Global_inquiry_detail_and_quote_pages_show_the_inquiry_and_its_quotations()
        {
            await LoginSupplier();
            var (_, body) = await _site.Get(Sales + "AddQuatationGlobal?InquiryListIDStr=169101&Inquiryidentification=T16IF-WAIT");
            Assert.Contains("T16 Port of Hamburg", body);
            Assert.Contains("EUR Euro", body);
            Assert.Contains("\"Ification\":\"T16IF-WAIT\"", body);
            (_, body) = await _site.Get(Sales + "AddQuatationEn?InquiryListIDStr=169104&Inquiryidentification=T16IF-DECLINE");
            Assert.Contains("T16 Global Amine", body);
            (_, body) = await _site.Get(Sales + "InquiryOrderManager_CustomerWaitQuoteDetail_Global?InquiryListIDStr=169101");
            Assert.Contains("T16 urgent", body);
            (_, body) = await _site.Get(Sales + "InquiryOrderManager_CustomerCancelQuoteDetail_Global?InquiryListIDStr=169103");
            Assert.Contains("T16 Global Ester", body);
            (_, body) = await _site.Get(Sales + "InquiryOrderManager_QuatationEnDetail?InquiryListIDStr=169102&Inquiryidentification=T16IF-QUOTED");
            Assert.Contains("T16 CIF Rotterdam", body);
            (_, body) = await _site.Get(Sales + "InquiryOrderManager_CustomerQuoteDetail_Global?InquiryListIDStr=169102&Inquiryidentification=T16IF-QUOTED");
            Assert.Contains("T16 Chemicals Ltd", body);
            Assert.Contains("3200.00", body);
            (_, body) = await _site.Get(Sales + "InquiryOrderManager_CustomerWaitQuoteDetail_Global?InquiryListIDStr=abc");
            Assert.Contains("No such inquiry", body);
        }

        [Fact]
        public async Task Save_global_quotation_stores_it_and_mails_the_buyer()
        {
            await LoginSupplier();
            // Content is a JSON quotation keyed by the inquiry identification, not by a numeric
            // id.
            var (_, body) = await _site.Post(Sales + "SaveQuation_global", ("content", "{\"Ification\":\"T16IF-WAIT\",\"Price\":415.5,\"Currency\":\"USD\",\"Number\":\"25\",\"Unit\":\"kg\",\"Purity\":\"99%\",\"DeliveryDay\":7,\"Remark\":\"T16 FOB Shanghai\"}"));
            Assert.Equal(0, Answer(body).GetProperty("Code").GetInt32());
            Assert.Equal(415.50m, Db("SELECT Price FROM InquiryListQuotation WHERE InquiryListSuppliersID = 169101"));
            // Saving sets the supplier row's Status to 1.
            Assert.Equal(1, Convert.ToInt32(Db("SELECT Status FROM InquiryListSuppliers WHERE InquiryListSuppliersID = 169101")));
            // The mail log sits five directories above the test output folder.
            var log = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../.run/mail.log"));
            string mail = "";
            // Polls up to 20 times, 250 ms apart (about 5 s), because the log may be written after
            // the response returns; the loop stops early once the subject for inquiry 169101
            // appears.
            for (int i = 0; i < 20 && !mail.Contains("-169101?="); i++)
            {
                await Task.Delay(250);
                // ReadAllText throws if the log file does not exist yet.
                mail = File.ReadAllText(log);
            }
            Assert.Contains("To: t16buyer@example.com", mail);
            Assert.Contains("16-99-1(T16=20Global=20Acid)=E7=9A=84=E6=8A=A5=E4=BB=B7-169101?=", mail);
        }

        [Fact]
        public async Task Save_global_quotation_fails_for_an_inquiry_not_handed_to_the_supplier()
        {
            await LoginSupplier();
            var (_, body) = await _site.Post(Sales + "SaveQuation_global", ("content", "{\"Ification\":\"T16IF-NONE\",\"Price\":1}"));
            // An identification not handed to this supplier gives a message, while a cancelled
            // inquiry is told apart by Code -2.
            Assert.Equal("Quote failed!", Answer(body).GetProperty("Msg").GetString());
            (_, body) = await _site.Post(Sales + "SaveQuation_global", ("content", "{\"Ification\":\"T16IF-CANCEL\",\"Price\":1}"));
            Assert.Equal(-2, Answer(body).GetProperty("Code").GetInt32());
        }

        [Fact]
        public async Task Cancel_inquiry_and_decline_a_quote()
        {
            await LoginSupplier();
            // The parameter names, inuqiryNo included, must match the action's binding as spelled;
            // the answer is the plain text Success, not JSON.
            var (_, body) = await _site.Post(Sales + "SupplierCancelQuote", ("inuqiryNo", "169104"), ("reason", "T16 no stock"), ("note", ""), ("ification", "T16IF-DECLINE"));
            Assert.Equal("Success", body);
            Assert.Equal("T16 no stock", Db("SELECT CancelReason FROM InquiryListSuppliers WHERE InquiryListSuppliersID = 169104"));
            (_, body) = await _site.Post(Sales + "CancelInquiry", ("inuqiryNo", "169101"), ("reason", "T16 buyer asked"), ("note", ""));
            Assert.Equal("Success", body);
            // Cancelling the whole inquiry sets Status 2 on both the inquiry and the supplier row.
            Assert.Equal(2, Convert.ToInt32(Db("SELECT Status FROM InquiryList WHERE InquiryListID = 169101")));
            Assert.Equal(2, Convert.ToInt32(Db("SELECT Status FROM InquiryListSuppliers WHERE InquiryListSuppliersID = 169101")));
            // The response is not checked; both statuses staying 0 shows that another supplier's
            // inquiry is left untouched.
            await _site.Post(Sales + "CancelInquiry", ("inuqiryNo", "169105"), ("reason", "T16 not mine"), ("note", ""));
            Assert.Equal(0, Convert.ToInt32(Db("SELECT Status FROM InquiryList WHERE InquiryListID = 169105")));
            Assert.Equal(0, Convert.ToInt32(Db("SELECT Status FROM InquiryListSuppliers WHERE InquiryListSuppliersID = 169105")));
        }

        [Fact]
        public async Task Shipping_records_deliveries_until_the_item_is_shipped()
        {
            await LoginSupplier();
            var (_, body) = await _site.Get(Sales + "WaitDeliverySaleOrder");
            Assert.Contains("T16待发货胺", body);
            Assert.Contains("中通快递", body);
            Assert.DoesNotContain("T16已发货醛", body);
            (_, body) = await _site.Post(Sales + "SaveDelivery", ("itemId", "169001"), ("quantity", "4"), ("unitId", "1"), ("deliveryTypeId", "1"),
                ("dateOfDelivery", "2026-12-01"), ("companyId", "2"), ("numberOfDelivery", "T16ZT001"), ("remark", "T16第一批"));
            // The first batch of 4 answers with DataObj.v = 1, leaving the item still pending.
            Assert.Equal(1, Answer(body).GetProperty("DataObj").GetProperty("v").GetInt32());
            (_, body) = await _site.Post(Sales + "SaveDelivery", ("itemId", "169001"), ("quantity", "6"), ("unitId", "1"), ("deliveryTypeId", "2"),
                ("dateOfDelivery", "2026-12-02"), ("companyId", "2"), ("numberOfDelivery", "T16IGNORED"), ("remark", ""));
            // After the second batch (4 + 6 = 10) DataObj is null and the item's DeliveryStatus
            // becomes 2, which moves it to the delivered list.
            Assert.Equal(JsonValueKind.Null, Answer(body).GetProperty("DataObj").ValueKind);
            Assert.Equal(2, Convert.ToInt32(Db("SELECT DeliveryStatus FROM PurchaseOrderItem WHERE PurchaseOrderItemID = 169001")));
            (_, body) = await _site.Post(Sales + "GetDeliveryInfo", ("Id", "169001"));
            var infos = Answer(body).GetProperty("DataObj");
            Assert.Equal("T16ZT001", infos[0].GetProperty("NumberOfDelivery").GetString());
            Assert.Equal("中通快递", infos[0].GetProperty("Company").GetProperty("Name").GetString());
            // The second delivery used delivery type 2, and its record has no company even though
            // companyId 2 was posted.
            Assert.Equal(JsonValueKind.Null, infos[1].GetProperty("Company").ValueKind);
            // A fresh, logged-out client gets no tracking data for the same item.
            Assert.DoesNotContain("T16ZT001", (await new Site().Post(Sales + "GetDeliveryInfo", ("Id", "169001"))).Body);
            (_, body) = await _site.Get(Sales + "AlreadyDeliverySaleOrder");
            Assert.Contains("T16已发货醛", body);
            Assert.Contains("T16待发货胺", body);
            (_, body) = await _site.Post(Sales + "SaveDelivery", ("itemId", "169003"), ("quantity", "10"), ("unitId", "1"), ("deliveryTypeId", "2"),
                ("dateOfDelivery", "2026-12-02"), ("companyId", "0"), ("numberOfDelivery", ""), ("remark", ""));
            Assert.Equal(-1, Answer(body).GetProperty("Code").GetInt32());
            Assert.Equal(0, Convert.ToInt32(Db("SELECT COUNT(*) FROM DeliveryInfoOfPurchaseOrder WHERE PurchaseOrderItemID = 169003")));
        }

        [Fact]
        public async Task Add_product_adds_it_once_and_names_the_products_already_added()
        {
            await LoginSupplier();
            var (_, body) = await _site.Get(Sales + "AddProduct");
            Assert.Contains("name=\"pruductName\"", body);
            (_, body) = await _site.Post(Sales + "AddProduct", ("pruductName", "T16新产品"), ("cas", "16920-1"));
            Assert.Equal(0, Answer(body).GetProperty("Code").GetInt32());
            Assert.Equal("169-20-1", Db("SELECT Cas FROM ResourceOfProduct WHERE Owner = 'T16supplier' AND ProductName = 'T16新产品'"));
            (_, body) = await _site.Post(Sales + "AddProduct", ("pruductName", "T16别名"), ("cas", "16-00-1"));
            Assert.Equal("抱歉，下列产品已添加：<br/>T16已有产品<br/>", Answer(body).GetProperty("Msg").GetString());
            (_, body) = await _site.Post(Sales + "AddProduct", ("pruductName", "T16无号产品"));
            Assert.Equal(0, Answer(body).GetProperty("Code").GetInt32());
            (_, body) = await _site.Post(Sales + "AddProduct", ("pruductName", "T16文字号产品"), ("cas", "T16 n/a"));
            Assert.Equal(0, Answer(body).GetProperty("Code").GetInt32());
        }

        [Fact]
        public async Task Supplier_reports_count_tasks_quotes_and_orders()
        {
            // No login: the report pages identify the user through the u query value.
            Site.Load("telvalio", "users");
            Site.Load("telvalio", "sales16");
            // "T16supplier" DES-encrypted with the code's key, as the report links carry it
            var (_, body) = await _site.Get(Sales + "SupplierReport?u=" + Uri.EscapeDataString("7s2ddMlxSYD6boNLIl+LBw=="));
            // Cells must appear in this order, with only whitespace between them; the five counts
            // and the 1920.00 total come from the sales16 fixture.
            Assert.Matches("<td>T16supplier</td>\\s*<td>T16张三</td>\\s*<td>T16化工供应公司</td>\\s*<td>13900016001</td>\\s*<td>3</td>\\s*<td>1</td>\\s*<td>4</td>\\s*<td>1</td>\\s*<td>2</td>\\s*<td>1920.00</td>", body);
            // "T16销售" DES-encrypted as the report links carry it; the bare name shows nothing
            (_, body) = await _site.Get(Sales + "AllSupplierReport?u=" + Uri.EscapeDataString("H4ELdumrqv1/2hO951vdtg=="));
            Assert.Contains("<td>T16supplier</td>", body);
            (_, body) = await _site.Get(Sales + "AllSupplierReport?u=" + Uri.EscapeDataString("T16销售"));
            Assert.DoesNotContain("<td>T16supplier</td>", body);
            (_, body) = await _site.Get(Sales + "SeacrhAllSupplierReport?CompanyName=" + Uri.EscapeDataString(" T16化工 "));
            Assert.Contains("<td>T16supplier</td>", body);
            Assert.Contains("value=\"T16化工\"", body);
            (_, body) = await _site.Get(Sales + "SeacrhAllSupplierReport?QQ=169");
            Assert.DoesNotContain("<td>", body);
        }
    }
}
