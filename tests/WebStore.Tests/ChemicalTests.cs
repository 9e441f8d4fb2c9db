/*
 * Checks the chembook chemical pages over HTTP by asserting on text in the returned HTML: the
 * current property pages, the older property pages in several languages, the GHS H and P statement
 * pages and the CAS number page. Each test calls Site.Load for chembook with the chemical data
 * set, then requests a URL through its own Site and looks for strings tied to those rows by the T5
 * prefix. Unknown CB or CAS numbers are expected to answer 200 with the not-available page rather
 * than an error status. One test compares LogInfo and Visitor counts before and after a request.
 * Another inserts an IPType row and deletes it in a finally block.
 */
using System.Net;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>Chemical property pages, GHS statements and the CAS page (issue 5).</summary>
    public class ChemicalTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets a fresh Site, and
        /// with it fresh cookies.
        /// </summary>
        private readonly Site _site = new Site();

        /// <summary>
        /// Runs a scalar query on chembook and converts the result with Convert.ToInt64, so COUNT
        /// and SUM results compare as long whatever numeric type comes back. A null result becomes
        /// 0.
        /// </summary>
        private static long Count(string sql) => Convert.ToInt64(Site.Scalar("chembook", sql));

        [Fact]
        public async Task Property_page_shows_the_chemical_and_everything_about_it()
        {
            Site.Load("chembook", "chemical");
            var (status, body) = await _site.Get("/ProductChemicalPropertiescb5911.htm");
            Assert.Equal(HttpStatusCode.OK, status);
            // Any one missing string fails the test and reports that string, so the list also
            // fixes the exact markup around the related-chemical and news links.
            foreach (var text in new[] { "T5乙醇", "T5酒精", "T5乙醇是一种无色液体", "T5熔点", "T5危险品标志", "T5用作溶剂", "T5立即就医", "T5乙醇MSDS",
                "/ProductChemicalPropertiesCB5913.htm\">T5乙烯", "T5上海试剂", "T5无水乙醇供应", "35.50", "T5Ethanol absolute (supplier)",
                "href='/xbcp5911.htm'>T5乙醇价格上涨", "Mar 4，2099", "T5乙醛", "T5醇类", "T5甲醇" })
            {
                Assert.Contains(text, body);
            }
            // The same supplier text is required on the old Chinese property page and the CAS page
            // below, so this page selects its suppliers differently from those pages.
            Assert.DoesNotContain("T5北京化工", body);
        }

        [Fact]
        public async Task English_property_page_shows_catalog_path_description_and_english_uses()
        {
            Site.Load("chembook", "chemical");
            var (_, body) = await _site.Get("/ProductChemicalPropertiesCB5911_en.htm");
            // The regex allows any numeric catalog id but pins the order of the two catalog links
            // and the exact spacing and markup between them.
            Assert.Matches("/ProductCatalog_EN/[0-9]+.htm\">T5Solvents</a> >  <a href=\"/ProductCatalog_EN/[0-9]+.htm\">T5Alcohols", body);
            Assert.Contains("T5Ethanol is a colourless liquid", body);
            Assert.Contains("T5Used as a solvent", body);
            Assert.Contains("T5Alcohol", body);
            Assert.Contains("T5Shanghai Reagent", body);
        }

        /// <summary>
        /// There is no Site.Load here, so the CB5999 and 5999-99-9 numbers must be absent from
        /// whatever data is already present. All three URL forms must still return 200.
        /// </summary>
        [Theory]
        [InlineData("/ProductChemicalPropertiesCB5999.htm")]
        [InlineData("/ChemicalProductProperty_CN_CB5999.htm")]
        [InlineData("/CAS_5999-99-9.htm")]
        public async Task Unknown_chemical_or_cas_gets_the_not_supported_page(string url)
        {
            var (status, body) = await _site.Get(url);
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("This page is not available in this language", body);
        }

        [Fact]
        public async Task Old_chinese_property_page_uses_the_tools_procedures_and_logs_the_visit()
        {
            Site.Load("chembook", "chemical");
            // Counts are read before the request, so the checks are relative and hold however many
            // visits earlier tests recorded.
            var logs = Count("SELECT COUNT(*) FROM LogInfo WHERE CBNumber='CB5911' AND PageUrl='MChemicalProductProperty'");
            var visits = Count("SELECT COALESCE(SUM(VisitCount),0) FROM Visitor WHERE IP='127.0.0.1'");
            var (status, body) = await _site.Get("/ChemicalProductProperty_CN_CB5911.htm");
            Assert.Equal(HttpStatusCode.OK, status);
            foreach (var text in new[] { "T5酒精", "<td>T5熔点 </td>", "<span>产品编号：</span>T5-001", "35.50 RMB", "T5乙醇 MSDS", "T5乙醇药典",
                "ChemicalProductProperty_CN_CB5913.htm\">T5乙烯", "T5北京化工", "T5农药应用", "T5立即就医", "<th>Flammability</th>" })
            {
                Assert.Contains(text, body);
            }
            // Exactly one LogInfo row must be added for the one request. The Visitor check only
            // requires the summed VisitCount to grow, not to grow by a set amount.
            Assert.Equal(logs + 1, Count("SELECT COUNT(*) FROM LogInfo WHERE CBNumber='CB5911' AND PageUrl='MChemicalProductProperty'"));
            Assert.True(Count("SELECT COALESCE(SUM(VisitCount),0) FROM Visitor WHERE IP='127.0.0.1'") > visits);
        }

        /// <summary>
        /// Each row gives a URL, a name expected inside an h1, and three more strings that may
        /// appear anywhere. The DE row expects a Chinese label inside a dt, and the KR row expects
        /// a link back to the same page whose text is the CAS number.
        /// </summary>
        [Theory]
        [InlineData("/ChemicalProductProperty_EN_CB5911.htm", "T5Ethanol", "<dt>T5Melting point</dt>", "H225 T5Highly flammable", "19.90")]
        [InlineData("/ChemicalProductProperty_US_CB5911.aspx", "T5Ethanol", "T5Used as a solvent", "P210 T5Keep away from heat", "T5Ethanol MSDS")]
        [InlineData("/ChemicalProductProperty_JP_CB5911.htm", "T5エタノール", "T5アルコール", "GHS02 Danger", ".htm\">T5アルコール類</a>")]
        [InlineData("/ChemicalProductProperty_DE_CB5911.htm", "T5Ethanol", "T5Alcohol", "T5Beijing Chemical", "<dt>T5熔点</dt>")]
        [InlineData("/ChemicalProductProperty_KR_CB5911.htm", "T5에탄올", "T5용매", "H225", "ChemicalProductProperty_KR_CB5911.htm\">5964-17-5")]
        public async Task Old_property_pages_in_other_languages(string url, string name, string a, string b, string c)
        {
            Site.Load("chembook", "chemical");
            var (status, body) = await _site.Get(url);
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("<h1>" + name + "</h1>", body);
            Assert.Contains(a, body);
            Assert.Contains(b, body);
            Assert.Contains(c, body);
        }

        [Fact]
        public async Task Dangerous_goods_notice_for_mainland_visitors()
        {
            Site.Load("chembook", "chemical");
            // Adds an IPType row of type 'A' whose start and end are the same value. The notices
            // checked below appear while this row exists, and the check after its removal shows
            // they go away without it.
            Site.Scalar("chembook", "INSERT INTO IPType (StartIP, EndIP, Type) VALUES (2130706433, 2130706433, 'A')");
            try
            {
                var (_, dangerous) = await _site.Get("/ChemicalProductProperty_CN_CB5913.htm");
                Assert.Contains("危险化学品（3）：请<a href=\"/Account/Sign\">登录</a>", dangerous);
                var (_, forbidden) = await _site.Get("/ChemicalProductProperty_CN_CB5914.htm");
                Assert.Contains("该产品为政府禁售产品", forbidden);
                var (_, english) = await _site.Get("/ChemicalProductProperty_EN_CB5913.htm");
                // The English page shows no notice even while the row exists.
                Assert.DoesNotContain("class=\"notice\"", english);
            }
            finally
            {
                // The delete runs in finally, so a failed assertion does not leave the row behind
                // to put notices on pages in later tests.
                Site.Scalar("chembook", "DELETE FROM IPType WHERE StartIP=2130706433 AND EndIP=2130706433 AND Type='A'");
            }
            var (_, after) = await _site.Get("/ChemicalProductProperty_CN_CB5913.htm");
            Assert.DoesNotContain("class=\"notice\"", after);
        }

        /// <summary>
        /// Each statement page must show its own code and text in one table row and link the CAS
        /// number to the English CAS page. It must not contain the other page's code, which keeps
        /// the H and P pages separate.
        /// </summary>
        [Theory]
        [InlineData("/ChemicalProductHCode_EN_CB5911.htm", "<td>H225</td><td>T5Highly flammable liquid and vapour</td>", "P210")]
        [InlineData("/ChemicalProductPCode_EN_CB5911.htm", "<td>P210</td><td>T5Keep away from heat</td>", "H225")]
        public async Task GHS_statement_pages(string url, string expected, string other)
        {
            Site.Load("chembook", "chemical");
            var (status, body) = await _site.Get(url);
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains(expected, body);
            Assert.Contains("<a href=\"/CASEN_5964-17-5.htm\">5964-17-5</a>", body);
            Assert.DoesNotContain(other, body);
        }

        /// <summary>
        /// The Chinese and English CAS pages are checked for the same data in each language: the
        /// chemical linked to its property page, a supplier, a related chemical, and a GIF path
        /// named by CB number.
        /// </summary>
        [Theory]
        [InlineData("/CAS_5964-17-5.htm", "ProductChemicalPropertiesCB5911.htm\">T5乙醇", "T5北京化工", "T5乙醛")]
        [InlineData("/CASEN_5964-17-5.htm", "ProductChemicalPropertiesCB5911_en.htm\">T5Ethanol", "T5Beijing Chemical", "T5Acetaldehyde")]
        public async Task CAS_page_lists_its_chemicals_suppliers_and_related_chemicals(string url, string chemical, string supplier, string related)
        {
            Site.Load("chembook", "chemical");
            var (status, body) = await _site.Get(url);
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains(chemical, body);
            Assert.Contains(supplier, body);
            Assert.Contains(related, body);
            Assert.Contains("/CAS/GIF/CB5911.gif", body);
        }
    }
}
