using System.Net;
using System.Text;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>Supplier lists of a chemical (the [IPLimit] pages and the visitor limit run in this one class).</summary>
    public class SupplierListTests
    {
        private readonly Site _site = new Site();

        [Fact]
        public async Task Domestic_suppliers_of_a_chemical_with_image_products_and_the_visit_log()
        {
            Site.Load("chembook", "suppliers");
            // The log count is taken before the visit, so the check expects exactly one new row
            // whatever rows are already there.
            var logs = Convert.ToInt32(Site.Scalar("chembook", "SELECT COUNT(*) FROM LogInfo WHERE PageUrl = 'MProdSupplierGN' AND CBNumber = 'cb9901'"));
            var (status, body) = await _site.Get("/ProdSupplierGNcb9901.htm");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("<h1>丙酮T9</h1>", body);
            Assert.Contains("二甲基酮T9", body);
            Assert.Contains("T9丙酮是常用溶剂", body);
            Assert.Contains("浙江T9 (1)", body);
            Assert.Contains("T9杭州化工", body);
            Assert.Contains("T9南京试剂", body);
            // The domestic list leaves out the overseas supplier but shows the image product and
            // its price.
            Assert.DoesNotContain("T9 Berlin Chemie", body);
            Assert.Contains("AcetoneT9 AR", body);
            Assert.Contains("123.45", body);
            Assert.Equal(logs + 1, Convert.ToInt32(Site.Scalar("chembook", "SELECT COUNT(*) FROM LogInfo WHERE PageUrl = 'MProdSupplierGN' AND CBNumber = 'cb9901'")));
        }

        [Fact]
        public async Task English_domestic_list_filtered_by_province()
        {
            Site.Load("chembook", "suppliers");
            // ProvID 9902 narrows the English list to the Jiangsu supplier. The closing tag limits
            // the last check to the Hangzhou supplier's link.
            var (_, body) = await _site.Get("/ProdSupplierGNcb9901_EN.htm?ProvID=9902");
            Assert.Contains("<title>AcetoneT9 Suppliers</title>", body);
            Assert.Contains("Jiangsunine (1)", body);
            Assert.Contains("T9 Nanjing Reagent", body);
            Assert.DoesNotContain("T9 Hangzhou Chem</a>", body);
        }

        /// <summary>
        /// The query-string pages list domestic and overseas suppliers together, with a total of
        /// (3).
        /// </summary>
        [Theory]
        [InlineData("/ProdSupplierGN.aspx?CBNumber=CB9901", "T9杭州化工")]
        [InlineData("/ProdSupplierGN_JP.aspx?CBNumber=CB9901", "T9 Hangzhou Chem")]
        public async Task All_suppliers_by_query_cb_number(string url, string domestic)
        {
            Site.Load("chembook", "suppliers");
            var (_, body) = await _site.Get(url);
            Assert.Contains(domestic, body);
            Assert.Contains("T9 Berlin Chemie", body);
            Assert.Contains("(3)", body);
        }

        /// <summary>
        /// Every overseas variant must show the German count and the Berlin supplier, and no
        /// domestic supplier in either language.
        /// </summary>
        [Theory]
        [InlineData("/ProdSupplierGWcb9901.htm", "德国 (1)")]
        [InlineData("/ProdSupplierGWcb9901_JP.htm", "Germany (1)")]
        [InlineData("/ProdSupplierGW_EN.aspx?CBNumber=CB9901", "Germany (1)")]
        [InlineData("/ProdSupplierGW.aspx?CBNumber=CB9901", "德国 (1)")]
        [InlineData("/ProdSupplierGW_JP.aspx?CBNumber=CB9901", "Germany (1)")]
        public async Task Overseas_suppliers(string url, string area)
        {
            Site.Load("chembook", "suppliers");
            var (_, body) = await _site.Get(url);
            Assert.Contains(area, body);
            Assert.Contains("T9 Berlin Chemie", body);
            Assert.DoesNotContain("T9杭州化工", body);
            Assert.DoesNotContain("T9 Hangzhou Chem", body);
        }

        /// <summary>
        /// An unknown CB number gets the not-supported view, not an error status.
        /// </summary>
        [Theory]
        [InlineData("/ProdSupplierGNcb9999.htm")]
        [InlineData("/ProdSupplierGW_EN.aspx?CBNumber=CB9999")]
        public async Task Unknown_chemical_gets_the_not_supported_view(string url)
        {
            var (_, body) = await _site.Get(url);
            Assert.Contains("This page is not available in this language", body);
        }
    }

    /// <summary>A supplier's own pages: catalogue, news, promotions, booth, free products by region.</summary>
    public class SupplierPagesTests
    {
        private readonly Site _site = new Site();

        [Fact]
        public async Task Supplier_catalogue_in_chinese_and_english()
        {
            Site.Load("chembook", "suppliers");
            // The path index 0 shows as page 1 in the title, so the path counts from zero.
            var (_, body) = await _site.Get("/ShowSupplierProductsList9901/0.htm");
            Assert.Contains("<title>T9杭州化工产品目录_第1页_Zenmetro</title>", body);
            Assert.Contains("T9杭州化工成立于2001年", body);
            Assert.Contains("丙酮T9", body);
            Assert.Contains("乙醇T9", body);
            var (_, english) = await _site.Get("/ShowSupplierProductsList9901/0_EN.htm");
            Assert.Contains("<title>T9 Hangzhou Chem Product Catalog_Page 1_Zenmetro</title>", english);
            Assert.Contains("EthanolT9", english);
            // An unknown supplier id falls back to the not-supported view.
            var (_, unknown) = await _site.Get("/ShowSupplierProductsList9999/0.htm");
            Assert.Contains("This page is not available in this language", unknown);
        }

        [Fact]
        public async Task Supplier_news_and_promotions()
        {
            Site.Load("chembook", "suppliers");
            // The news list leaves out item 9903, which is a promotion. Opening it through the
            // news URL gives the not-supported view.
            var (_, list) = await _site.Get("/SupplierNewsList_9901.htm");
            Assert.Contains("T9新闻一", list);
            Assert.Contains("T9新闻二", list);
            Assert.DoesNotContain("T9促销活动", list);
            var (_, news) = await _site.Get("/SupplierNews_9902.htm");
            Assert.Contains("T9新闻二的内容", news);
            Assert.Contains("T9杭州化工", news);
            var (_, activities) = await _site.Get("/SupplierPromotionNewsList_9901.htm");
            Assert.Contains("SupplierPromotionNews_9903.htm", activities);
            var (_, activity) = await _site.Get("/SupplierPromotionNews_9903.htm");
            Assert.Contains("T9促销活动的内容", activity);
            var (_, wrong) = await _site.Get("/SupplierNews_9903.htm");
            Assert.Contains("This page is not available in this language", wrong);
        }

        [Fact]
        public async Task Free_products_of_a_chemical_by_region()
        {
            Site.Load("chembook", "suppliers");
            // The all-region view counts two free products and links another chemical.
            var (_, all) = await _site.Get("/changjia/cb9901/");
            Assert.Contains("全部 (2)", all);
            Assert.Contains("T9丙酮 分析纯", all);
            Assert.Contains("T9丙酮 化学纯", all);
            Assert.Contains("T9溶剂", all);
            Assert.Contains("/changjia/cb9902/", all);
            // The province slug narrows the view to one product, and the other product's table
            // cell must be absent.
            var (_, jiangsu) = await _site.Get("/changjia/cb9901/province-Jiangsunine.htm");
            Assert.Contains("<h2>江苏T9 (1)</h2>", jiangsu);
            Assert.Contains("<td>T9丙酮 化学纯</td>", jiangsu);
            Assert.DoesNotContain("<td>T9丙酮 分析纯</td>", jiangsu);
            var (_, english) = await _site.Get("/SupplierListcb9901.htm");
            Assert.Contains("DimethylketoneT9", english);
        }

        [Fact]
        public async Task Supplier_booth_and_its_free_products()
        {
            Site.Load("chembook", "suppliers");
            var (_, body) = await _site.Get("/Supplier/9901/");
            Assert.Contains("<h1>T9杭州化工</h1>", body);
            Assert.Contains("T9五百万", body);
            // With page 1 of size 1, only the ethanol product comes back, while RecordCount still
            // reports both.
            var (_, json) = await _site.Post("/Supplier/GetFreeProduct", ("supplynumber", "9901"), ("pageindex", "1"), ("pagesize", "1"));
            Assert.Contains("\"ProductName\":\"T9乙醇 无水\"", json);
            Assert.Contains("\"RecordCount\":2", json);
            Assert.DoesNotContain("T9丙酮", json);
            var (_, unknown) = await _site.Get("/Supplier/9999/");
            Assert.Contains("This page is not available in this language", unknown);
        }
    }

    /// <summary>Inquiry to chosen suppliers: the form, the mail, the saved inquiry.</summary>
    public class SupplierInquiryTests
    {
        private readonly Site _site = new Site();

        private static string MailLog =>
            Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../.run/mail.log"));

        [Fact]
        public async Task Inquiry_needs_login()
        {
            // Without login both endpoints answer 302 Found.
            var (status, _) = await _site.Post("/Supplier/Inquiry/zh-cn", ("id", "CB9901"), ("supplierId", "9901"));
            Assert.Equal(HttpStatusCode.Found, status);
            var (status2, _) = await _site.Post("/Supplier/InquirySuccess/zh-cn", ("ChemId", "CB9901"));
            Assert.Equal(HttpStatusCode.Found, status2);
        }

        [Fact]
        public async Task Inquiry_form_then_one_mail_to_the_chosen_suppliers()
        {
            Site.Load("chembook", "suppliers");
            Site.Load("chembook", "supplier-inquiries");
            await _site.Login("T9buyer", "Test1234abc");
            // Posting two supplierId fields creates an enquiry row. Each hidden value is
            // "supplier|enquiry id|email", built with the user's latest WUEQID.
            var (_, form) = await _site.Post("/Supplier/Inquiry/zh-cn", ("id", "CB9901"), ("supplierId", "9901"), ("supplierId", "9903"));
            var wueqid = Site.Scalar("chembook", "SELECT MAX(WUEQID) FROM WebUserEnquiry WHERE UserName = 'T9buyer'").ToString();
            Assert.Contains("value=\"9901|" + wueqid + "|t9a@example.com\"", form);
            Assert.Contains("value=\"9903|" + wueqid + "|t9c@example.com\"", form);

            // Only mail written after this offset belongs to the submission below.
            var mailStart = new FileInfo(MailLog).Length;
            // Companys is repeated, with the values copied from the form above.
            var (_, done) = await _site.Post("/Supplier/InquirySuccess/zh-cn", ("ChemId", "CB9901"), ("Name", "T9张三"), ("CompanyName", "T9采购"),
                ("Tel", "0571-9999"), ("Email", "t9buyer@example.com"), ("Demand", "T9要500ml"),
                ("Companys", "9901|" + wueqid + "|t9a@example.com"), ("Companys", "9903|" + wueqid + "|t9c@example.com"));
            Assert.Contains("询价单已发送给所选供应商", done);
            // One content row is saved per chosen supplier, so 2 rows.
            Assert.Equal(2L, Convert.ToInt64(Site.Scalar("chembook", "SELECT COUNT(*) FROM WebUserEnquiryContent WHERE WUEQID = @w AND ContactName = 'T9张三' AND EQNote = 'T9要500ml'", ("@w", wueqid))));

            string mail = "";
            // The mail is written after the response, so the log is polled up to 20 times, 250 ms
            // apart, until this inquiry's message is complete.
            for (int i = 0; i < 20 && !mail.Contains("END MESSAGE"); i++)
            {
                await Task.Delay(250);
                // FileShare.ReadWrite lets the test read while the site keeps the log open for
                // writing.
                using var stream = new FileStream(MailLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                stream.Seek(mailStart, SeekOrigin.Begin);
                mail = new StreamReader(stream).ReadToEnd();
                // other test classes send mail at the same time: take this inquiry's message
                mail = mail.Split("END MESSAGE").Where(m => m.Contains("To: t9a@example.com, t9c@example.com")).Select(m => m + "END MESSAGE").FirstOrDefault() ?? "";
            }
            Assert.Contains("To: t9a@example.com, t9c@example.com", mail);
            // The lines after "b''" that start with b' each lose their b' and trailing quote, and
            // are joined into one base64 string; for example "b'QUJD'" gives "QUJD".
            var base64 = string.Concat(mail.Split('\n').SkipWhile(l => l.Trim() != "b''").Skip(1).TakeWhile(l => l.StartsWith("b'")).Select(l => l.Trim().Substring(2, l.Trim().Length - 3)));
            var html = Encoding.UTF8.GetString(Convert.FromBase64String(base64));
            Assert.Contains("AcetoneT9", html);
            Assert.Contains("67-64-1", html);
            Assert.Contains("T9要500ml", html);

            // Resubmitting with an email that differs from the supplier's own checks which address
            // the mail uses.
            mailStart = new FileInfo(MailLog).Length;
            await _site.Post("/Supplier/InquirySuccess/zh-cn", ("ChemId", "CB9901"), ("Name", "T9张三"), ("CompanyName", "T9采购"),
                ("Tel", "0571-9999"), ("Email", "t9buyer@example.com"), ("Demand", "T9要1L"), ("Companys", "9901|" + wueqid + "|t9other@example.com"));
            mail = "";
            // Polling stops once a single-recipient header for the stored address appears, or once
            // the posted address shows up.
            for (int i = 0; i < 20 && !mail.Contains("To: t9a@example.com'") && !mail.Contains("t9other@example.com"); i++)
            {
                await Task.Delay(250);
                using var stream = new FileStream(MailLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                stream.Seek(mailStart, SeekOrigin.Begin);
                mail = new StreamReader(stream).ReadToEnd();
            }
            // The mail goes to the supplier's stored address, and the posted one appears nowhere.
            Assert.Contains("To: t9a@example.com'", mail);
            Assert.DoesNotContain("t9other@example.com", mail);
        }

        [Fact]
        public async Task Invalid_inquiry_gets_the_resource_messages_and_sends_nothing()
        {
            Site.Load("chembook", "suppliers");
            Site.Load("chembook", "supplier-inquiries");
            await _site.Login("T9buyer", "Test1234abc");
            // An empty Name and a malformed email must produce both resource messages and save no
            // content rows.
            var (_, body) = await _site.Post("/Supplier/InquirySuccess/zh-cn", ("ChemId", "CB9901"), ("Name", ""), ("CompanyName", "T9采购"),
                ("Tel", "0571-9999"), ("Email", "not-an-email"), ("Companys", "9901|1|t9a@example.com"));
            Assert.Contains("询价单发送失败，请检查填写的内容", body);
            Assert.Contains("Name不能为空", body);
            Assert.Contains("电子邮件格式不正确", body);
            Assert.Equal(0L, Convert.ToInt64(Site.Scalar("chembook", "SELECT COUNT(*) FROM WebUserEnquiryContent WHERE UserName = 'T9buyer'")));
            // an email with capitals, dots and a long ending passes the email rule
            (_, body) = await _site.Post("/Supplier/InquirySuccess/zh-cn", ("ChemId", "CB9901"), ("Name", "T9张三"), ("CompanyName", "T9采购"),
                ("Tel", "0571-9999"), ("Email", "T9.Buyer@Mail.Example.info"), ("Companys", "9901|1|t9a@example.com"));
            Assert.Contains("询价单已发送给所选供应商", body);
        }
    }

    /// <summary>
    /// DisableParallelization makes xUnit run this collection with no other test running alongside
    /// it.
    /// </summary>
    [CollectionDefinition("visitor limit", DisableParallelization = true)]
    public class VisitorLimitCollection
    {
    }

    /// <summary>Runs alone: it uses up the day's visits of 127.0.0.1, which every test shares.</summary>
    [Collection("visitor limit")]
    public class VisitorLimitTests
    {
        private readonly Site _site = new Site();

        [Fact]
        public async Task Visits_are_counted_and_an_address_with_none_left_is_told_the_system_is_busy()
        {
            Site.Load("chembook", "suppliers");
            await _site.Get("/ProdSupplierGWcb9901.htm");
            // The count after one visit is the baseline, and a second visit must raise it.
            var before = Convert.ToInt32(Site.Scalar("chembook", "SELECT VisitCount FROM Visitor WHERE IP = '127.0.0.1' AND VisitDate = CURDATE()"));
            await _site.Get("/ProdSupplierGWcb9901.htm");
            Assert.True(Convert.ToInt32(Site.Scalar("chembook", "SELECT VisitCount FROM Visitor WHERE IP = '127.0.0.1' AND VisitDate = CURDATE()")) > before);
            // the day's allowance (VisitorLimitPerDay in Web.config) used up, for one request only
            Site.Scalar("chembook", "UPDATE Visitor SET VisitCount = 100000 WHERE IP = '127.0.0.1' AND VisitDate = CURDATE()");
            // The finally block restores the count even if the assertion fails, so other tests are
            // not refused; a baseline of 5 is put back as 6, which matches the second visit.
            try
            {
                var (_, body) = await _site.Get("/ProdSupplierGNcb9901.htm");
                // The whole body must equal the message, so no page is rendered.
                Assert.Equal("The system is busy, please try later.", body);
            }
            finally
            {
                Site.Scalar("chembook", "UPDATE Visitor SET VisitCount = @c WHERE IP = '127.0.0.1' AND VisitDate = CURDATE()", ("@c", before + 1));
            }
        }
    }
}
