/*
 * Tests the buyer side of the purchase helper over HTTP against the "telvalio" database: CAS
 * lookups, anonymous, logged-in, batch and English inquiries, the quote inbox, direct-sale
 * inquiries and WeChat notices. Most actions answer JSON shaped as Code, Msg and DataObj, which
 * Answer unpacks. Results are confirmed by reading rows back through Value. The constructor
 * reloads the purchase13 rows before each test. Inside a test the steps depend on order: Login
 * must come before protected calls, and a first inquiry must be stored before its duplicate is
 * rejected.
 */
using System.Net;
using System.Text.Json;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>Purchase helper, buyer side: inquiries and the quote inbox (issue 13). Rows: tests/data/purchase13.sql.</summary>
    public class PurchaseHelperInquiryTests
    {
        private const string P = "/PurchaseHelper/Purchase/";
        private readonly Site _site = new Site();

        public PurchaseHelperInquiryTests()
        {
            Site.Load("telvalio", "purchase13");
        }

        /// <summary>
        /// Returns Code as an int, Msg as a string and DataObj as its raw JSON text. For a numeric
        /// id that text is just the digits, so tests can append it to SQL as a row id.
        /// </summary>
        private static (int Code, string Msg, string Data) Answer(string body)
        {
            var root = JsonDocument.Parse(body).RootElement;
            return (root.GetProperty("Code").GetInt32(), root.GetProperty("Msg").GetString(), root.GetProperty("DataObj").ToString());
        }

        /// <summary>
        /// Builds the inquiry JSON by concatenation, with no escaping, so cas, name and remark must
        /// not contain quotes or backslashes. The defaults make a valid request: city 5, invoice
        /// type 3, and one item of 3 units of unit 2 ("kg"). Tests override single arguments to
        /// make one field invalid, e.g. cityId -1.
        /// </summary>
        private static string Inquiry(string cas, string name = "", int cityId = 5, int invoiceTypeId = 3, string remark = "T13", int number = 3) =>
            "{\"Cas\":\"" + cas + "\",\"ProductName\":\"" + name + "\",\"Purity\":\"\",\"Remark\":\"" + remark + "\",\"CityId\":" + cityId +
            ",\"InvoiceTypeId\":" + invoiceTypeId + ",\"NationalityID\":\"1\",\"Items\":[{\"Number\":" + number + ",\"Unit\":{\"Id\":2,\"Name\":\"kg\"}}]}";

        /// <summary>
        /// Convert.ToString turns a null or DBNull result into "", so a missing row compares as the
        /// empty string.
        /// </summary>
        private static string Value(string sql) => Convert.ToString(Site.Scalar("telvalio", sql));

        [Fact]
        public async Task Product_names_units_and_purity_come_from_the_cas()
        {
            // The Chinese lookup takes the CAS as a POST form field; the English one takes it from
            // the query string.
            Assert.Equal("T13乙醇样品", (await _site.Post(P + "GetProductNameFromCas", ("cas", "139130-13-5"))).Body);
            Assert.Equal("T13 Sample Toluene", (await _site.Get(P + "GetProductENameByCAS?cas=139131-13-8")).Body);
            var (_, units) = await _site.Get(P + "GetPackageUnits");
            Assert.Contains("{\"Id\":2,\"Name\":\"kg\"}", units);
            Assert.Contains("\"cas\":\"139130-13-5\"", (await _site.Get(P + "GetPurityHandler?cas=139130-13-5")).Body);
            // 139130-13-4 differs from the valid 139130-13-5 only in the CAS check digit. The
            // weighted sum 3·1+1·2+0·3+3·4+1·5+9·6+3·7+1·8 = 105 gives digit 5, so -4 is wrong.
            // For it, the whole body must be exactly this empty spec list.
            Assert.Equal("{\"spec\": []}", (await _site.Get(P + "GetPurityHandler?cas=139130-13-4")).Body);
        }

        [Fact]
        public async Task Anonymous_inquiry_goes_to_the_matching_contact_and_checks_its_fields()
        {
            var (status, page) = await _site.Get(P + "DelegateInquiryNoSession");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("name=\"inquiryStr\"", page);
            // The CAS is posted without dashes, as 139130135, and is still matched to the seeded
            // chemical. The returned id is used to read the stored rows.
            var (_, body) = await _site.Post(P + "DelegateInquiryNoSession", ("inquiryStr", Inquiry("139130135")), ("Contact", "T13联系人"), ("Mobile", "13913000001"), ("QQ", ""));
            var answer = Answer(body);
            Assert.Equal(0, answer.Code);
            Assert.Equal("T13sales@example.com", Value("SELECT User_Name FROM PurchaseHelperInquireList WHERE PurchaseHelperInquireListID=" + answer.Data));
            // The track remark joins Contact, Mobile and QQ with "|", so an empty QQ leaves a
            // trailing bar.
            Assert.Equal("T13联系人|13913000001|", Value("SELECT Remark FROM PurchaseHelperInquireListTrack WHERE PurchaseHelperInquireListID=" + answer.Data));
            (_, body) = await _site.Post(P + "DelegateInquiryNoSession", ("inquiryStr", Inquiry("139130-13-4", cityId: -1, invoiceTypeId: -1)), ("Contact", ""), ("Mobile", "12"));
            Assert.Equal((-1, "无效Cas<br />请选择地址，以便得到最好的报价<br />请请选择发票类型<br />请填写联系人<br />请填写正确手机号"), (Answer(body).Code, Answer(body).Msg));
        }

        [Fact]
        public async Task Logged_in_inquiry_is_stored_with_its_product_number_and_operator_role()
        {
            // Without a session, the batch action answers with plain text, not JSON.
            Assert.Equal("登录失效", (await _site.Post(P + "DelegateInquiry_Batch", ("Content", "139131-13-8,2KG"), ("CityId", "5"), ("invoiceType", "3"))).Body);
            // The session cookie stays in _site, so the rest of this test runs as T13buyer.
            await _site.Login("T13buyer", "Test1234abc");
            var (_, page) = await _site.Get(P + "AddInquiry?cas=139130-13-5");
            Assert.Contains("\"Cas\":\"139130-13-5\"", page);
            Assert.Contains("默认收货地址：T13收货人 13913000003", page);
            // Only the CAS is posted. The stored row gets its product name and CB number from that
            // CAS, and the operator role id comes from the server.
            var (_, body) = await _site.Post(P + "AddInquiry", ("inquiryStr", Inquiry("139130-13-5")));
            var id = Answer(body).Data;
            Assert.Equal("T13乙醇样品|CB13001|XLBK-XS-32", Value("SELECT CONCAT(ProductName,'|',CBNumber,'|',RoleListId) FROM PurchaseHelperInquireList WHERE User_Name='T13buyer' AND PurchaseHelperInquireListID=" + id));
            (_, body) = await _site.Post(P + "AddInquiry", ("inquiryStr", Inquiry("139130-13-5")));
            Assert.Equal("您已委托采购相同产品，请勿重复提交。已收到的询单会尽快给您报价。", Answer(body).Msg);
            (_, body) = await _site.Post(P + "AddInquiry", ("inquiryStr", Inquiry("", remark: new string('x', 61), number: 0)));
            Assert.Equal("产品名称和CAS必须两个填写一个<br />需求量必须大于0<br />备注最多60个字符", Answer(body).Msg);
            (_, body) = await _site.Post(P + "AddInquiry", ("inquiryStr", "{\"Cas\":\"\",\"CityId\":5,\"InvoiceTypeId\":3,\"Items\":[{\"Number\":1,\"Unit\":{\"Id\":2}}]}"));
            Assert.Equal("产品名称和CAS必须两个填写一个", Answer(body).Msg);
            (_, body) = await _site.Post(P + "DelegateInquiry_Batch", ("Content", "139131-13-8,2KG\n139133-13-4,5g\nT13 bad"), ("CityId", "5"), ("invoiceType", "3"), ("note", "T13batch"), ("source", "T13"));
            Assert.Equal("部分提交成功！<br />失败产品：<br />第3个:T13 bad  格式不正确", body);
            Assert.Equal("2", Value("SELECT COUNT(*) FROM PurchaseHelperInquireList WHERE User_Name='T13buyer' AND Remark='T13batch'"));
        }

        [Fact]
        public async Task Quote_inbox_lists_quoted_and_waiting_inquiries_and_cancels()
        {
            // Without login, the inbox page redirects instead of rendering.
            var (status, _) = await _site.Get(P + "AlreadyQuote");
            Assert.Equal(HttpStatusCode.Redirect, status);
            await _site.Login("T13buyer", "Test1234abc");
            (status, var page) = await _site.Get(P + "AlreadyQuote");
            Assert.Contains("优惠券最低使用金额：0", page);
            Assert.Contains("GetInquiryOfWaitQuatation", (await _site.Get(P + "WaitQuote")).Body);
            // An empty cas means no filter. The JSON checks are exact substrings, so property
            // order, the false flag and the two-decimal price 131.50 must match.
            var (_, body) = await _site.Post(P + "GetInquiryOfQuatation", ("cas", ""), ("page", "1"));
            Assert.Contains("\"Id\":139001,\"Cas\":\"139131-13-8\",\"ProductName\":\"T13甲苯样品\",\"Requireds\":\"5g\"", body);
            Assert.Contains("\"SupplierName\":\"T13供应商\",\"IsDirectSalesSupply\":false", body);
            Assert.Contains("\"Price\":131.50", body);
            (_, body) = await _site.Post(P + "GetInquiryOfWaitQuatation", ("cas", "139132-13-1"), ("page", "1"));
            Assert.Contains("\"Id\":139002", body);
            // Cancel answers the JSON string "1" and sets InquiryStatus to 2, after which the
            // waiting list for that CAS is the empty array.
            Assert.Equal("\"1\"", (await _site.Post(P + "CancelInquiry", ("ids", "139002"))).Body);
            Assert.Equal("2", Value("SELECT InquiryStatus FROM PurchaseHelperInquireList WHERE PurchaseHelperInquireListID=139002"));
            Assert.Equal("[]", (await _site.Post(P + "GetInquiryOfWaitQuatation", ("cas", "139132-13-1"), ("page", "1"))).Body);
        }

        [Fact]
        public async Task English_inquiry_page_and_global_inquiries()
        {
            // Anonymous visitors still get the page, with an error message and the signed-out
            // flag.
            var (_, page) = await _site.Get(P + "AddInquiryEn");
            Assert.Contains("<p class=\"msg\">error</p>", page);
            Assert.Contains("Signed in: False", page);
            var str = "{\"Cas\":\"139130-13-5\",\"ProductName\":\"T13 Sample Ethanol\",\"Number\":\"3\",\"Unit\":2,\"Email\":\"t13known@example.com\",\"Name\":\"T13 Name\",\"InquirySource\":\"M\"}";
            var (_, body) = await _site.Post(P + "GlobalDelegateInquiry", ("str", str));
            // Msg names the sales account the inquiry was assigned to, and DataObj is the new
            // InquiryList id.
            Assert.Equal((0, "T13sales@example.com"), (Answer(body).Code, Answer(body).Msg));
            Assert.Equal("13077|CB13001|T13 Name", Value("SELECT CONCAT(CBSID,'|',CBNumber,'|',Name) FROM InquiryList WHERE InquiryListID=" + Answer(body).Data));
            // The operator recorded for that sales account must be one of the three seeded names.
            // Membership is checked because the test does not fix which one is chosen.
            Assert.Contains(Value("SELECT Operator FROM ChinaBuyOfOperator WHERE UserName='T13sales@example.com'"), new[] { "王芳", "赵强", "李明" });
            (_, body) = await _site.Post(P + "GlobalDelegateInquiry", ("str", str));
            // Posting the same inquiry again gives Code -2.
            Assert.Equal(-2, Answer(body).Code);
            await _site.Post(P + "GlobalDelegateInquiryToSupplier", ("str", "{\"Cas\":\"139131-13-8\",\"CBSID\":\"139001\",\"Number\":\"1\",\"Unit\":2,\"Email\":\"t13known@example.com\",\"Name\":\"T13 Other\"}"));
            // The result of the supplier inquiry is observed only through the contact row owned by
            // the sales account.
            Assert.Equal("T13联系人|t13known@example.com", Value("SELECT CONCAT(Contact,'|',Email) FROM PurchaseHelperContact WHERE Owner='T13sales@example.com'"));
            Assert.Equal("success", (await _site.Post(P + "DeletegateInquiryNoSession_EN", ("Cas", "139131-13-8"), ("ProductName", ""), ("Remark", "T13"),
                ("Email", "t13known@example.com"), ("UISource", "M"), ("Quantity", "5"), ("PackageUnitId", "2"))).Body);
            // A fresh Site with no session cookies, used for the anonymous English cases.
            var guest = new Site();
            Assert.Equal("邮箱格式不正确", (await guest.Post(P + "DeletegateInquiryNoSession_EN", ("Cas", "139131-13-8"), ("ProductName", ""), ("Remark", "T13"),
                ("Email", "t13new.example.com"), ("UISource", "M"), ("Quantity", "5"), ("PackageUnitId", "2"))).Body);
            Assert.Equal(-1, Answer((await guest.Post(P + "GlobalDelegateInquiry", ("str", str.Replace("t13known@example.com", "")))).Body).Code);
            // Neither the malformed nor the empty email left a user row behind.
            Assert.Equal("0", Value("SELECT COUNT(*) FROM TelvaLioUser WHERE user_name IN ('t13new.example.com', '')"));
            Assert.Equal("success", (await guest.Post(P + "DeletegateInquiryNoSession_EN", ("Cas", "139131-13-8"), ("ProductName", ""), ("Remark", "T13"),
                ("Email", "t13new@example.com"), ("UISource", "M"), ("Quantity", "5"), ("PackageUnitId", "2"))).Body);
            // This status check is how the test observes what the successful anonymous inquiry did
            // to the guest client's session.
            Assert.Equal(HttpStatusCode.OK, (await guest.Get("/Account/ChangePassword")).Status);

            // _site has had no session so far in this test, so the second half runs signed in.
            await _site.Login("T13buyer", "Test1234abc");
            (_, page) = await _site.Get(P + "AddInquiryEn?cbnumber=CB13001&merge=139001&msg=hello");
            Assert.Contains("Signed in: True T13 Buyer Name t13buyer@example.com", page);
            Assert.Contains("T13 Chemical Supplier", page);
            Assert.Contains("Mia WhatsApp +8610000000002", page);
            str = "{\"Cas\":\"139131-13-8\",\"ProductName\":\"T13 Sample Toluene\",\"CBSID\":\"139001\",\"Number\":\"1\",\"Unit\":2,\"Email\":\"t13buyer@example.com\",\"Name\":\"T13 Buyer\"}";
            (_, body) = await _site.Post(P + "GlobalDelegateInquiryToSupplier", ("str", str));
            // Signed in, Msg is the buyer's user name, and the contact row saved under that name
            // takes the posted Name.
            Assert.Equal((0, "T13buyer"), (Answer(body).Code, Answer(body).Msg));
            Assert.Equal("T13 Buyer", Value("SELECT Contact FROM PurchaseHelperContact WHERE Owner='T13buyer'"));
        }

        [Fact]
        public async Task Direct_sale_inquiry_gets_the_supplier_quotation()
        {
            // The posted price is 88 and the single requirement is 500 of unit 1. The code value
            // is passed through unchanged.
            var str = "{\"productName\":\"T13乙醇样品\",\"cas\":\"139130-13-5\",\"cityId\":5,\"invoiceType\":3,\"remark\":\"T13\",\"uisource\":\"DirectOrder\"," +
                "\"code\":\"clUbWvP+9STAy4QFUvNQfg==\",\"qty\":1,\"price\":\"88\",\"sourcetype\":6,\"purity\":\"99.5%\",\"required\":[{\"number\":500,\"unit\":1}]}";
            // Without login, the fixed JSON shape comes back with Success false and zeros for both
            // ids.
            Assert.Equal("{\"Success\":false,\"IdOfInquiry\":0,\"Msg\":\"未登录\",\"PackageId\":0}", (await _site.Post(P + "DelegateInquiryDirectOrder", ("str", str))).Body);
            await _site.Login("T13buyer", "Test1234abc");
            // An empty str makes parsing fail, which is reported as the same shape with an
            // exception message.
            Assert.Equal("{\"Success\":false,\"IdOfInquiry\":0,\"Msg\":\"添加询价发生异常\",\"PackageId\":0}", (await _site.Post(P + "DelegateInquiryDirectOrder", ("str", ""))).Body);
            // The page shows the direct seller and its listed price of 150.00.
            var (_, page) = await _site.Get(P + "AddDirectInquiry?cbnumber=CB13001&usercode=clUbWvP@9STAy4QFUvNQfg==&cas=139130-13-5");
            Assert.Contains("<td>T13直销商</td>", page);
            Assert.Contains("<td>150.00</td>", page);
            var (_, body) = await _site.Post(P + "DelegateInquiryDirectOrder", ("str", str));
            var root = JsonDocument.Parse(body).RootElement;
            Assert.True(root.GetProperty("Success").GetBoolean());
            // PackageId is the quotation item id. The item stores the posted 88.00 rather than the
            // listed 150.00, and IsTax+0 turns MySQL's bit into a digit.
            Assert.Equal("0|88.00|500", Value("SELECT CONCAT(IsTax+0,'|',Price,'|',Number) FROM PurchaseHelperQuotationItem WHERE PurchaseHelperQuotationItemID=" + root.GetProperty("PackageId")));
        }
    

        [Fact]
        public async Task WeChat_notice_of_an_inquiry_goes_to_subscribed_suppliers_of_its_cas()
        {
            // Adds the t17-notify rows on top of the purchase13 rows that the constructor loaded.
            Site.Load("telvalio", "t17-notify");
            // outside.log lies five directories above the test output folder. Its current length
            // marks where this test's output starts, so only text appended from here on is
            // inspected.
            var path = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../.run/outside.log"));
            var sent = File.ReadAllText(path).Length;
            await _site.Get(P + "SendWechatPublicMessage?inquiryId=179001");
            await _site.Login("T17left", "Test1234abc");
            await _site.Get(P + "SendWechatPublicMessage?inquiryId=179001");
            // Neither the anonymous call nor the one by T17left may produce a message to the
            // subscribed id.
            Assert.DoesNotContain("oT17subscribed", File.ReadAllText(path).Substring(sent));
            await _site.Login("T17buyer", "Test1234abc");
            var (code, _) = await _site.Get(P + "SendWechatPublicMessage?inquiryId=179001");
            Assert.Equal(HttpStatusCode.OK, code);
            var log = File.ReadAllText(path).Substring(sent);
            // The buyer's request sends a template message to the subscribed id, carrying the
            // inquiry's CAS and product name.
            Assert.Contains("template/send {\"touser\":\"oT17subscribed\"", log);
            Assert.Contains("179171-17-1,T17测试品", log);
            Assert.DoesNotContain("oT17unsubscribed", log);
        }
}
}
