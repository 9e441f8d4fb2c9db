/*
 * Checks the chembook home pages in Chinese, Korean and English, the image-product page with its
 * JSON paging, and the search page. Each test runs against the home data set loaded by Site.Load.
 * HTML pages are checked by substrings. The paging endpoint answers with JSON whose DataObj is
 * itself a JSON string, which the test parses a second time.
 */
using System.Net;
using System.Text.Json;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>Home page in zh-cn/ko-kr/en-us, the image products and the search page (issue 5).</summary>
    public class HomeTests
    {
        private readonly Site _site = new Site();

        /// <summary>
        /// The Korean row expects Korean hot keywords but English catalog-root and supplier text,
        /// so only some of the home page's content is localized for ko-kr.
        /// </summary>
        [Theory]
        [InlineData("/", "T5丙酮", "T5有机溶剂", "T5丙酮供应", "T5杭州化工")]
        [InlineData("/Home/Index/ko-kr", "T5아세톤", "T5Organic solvents", "T5아세톤공급", "T5Hangzhou Chemical")]
        public async Task Home_page_shows_hot_keywords_catalog_roots_and_supply_offers(string url, string hot, string root, string supply, string supplier)
        {
            Site.Load("chembook", "home");
            var (status, body) = await _site.Get(url);
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains(hot, body);
            Assert.Contains(root, body);
            Assert.Contains(supply, body);
            Assert.Contains(supplier, body);
        }

        [Fact]
        public async Task English_home_page_shows_new_chemicals_inquiries_and_image_products_with_prices()
        {
            Site.Load("chembook", "home");
            var (status, body) = await _site.Get("/ProductIndex_EN.aspx");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("T5Acetone", body);
            Assert.Contains("T5Organic solvents", body);
            Assert.Contains("/ProductChemicalPropertiesCB5901_en.htm", body);
            Assert.Contains("T5Ethanol inquiry", body);
            Assert.Contains("T5Top product", body);
            // The image product must show package, currency and a two-decimal price together, as
            // in 1kg USD 88.00.
            Assert.Contains("1kg USD 88.00", body);
        }

        [Fact]
        public async Task Image_products_page_and_its_json_paging()
        {
            Site.Load("chembook", "home");
            var (status, body) = await _site.Get("/Home/ImageProduct_Global/en-us");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("500ml USD 12.50", body);
            // Posting page=1 returns a wrapper whose DataObj is a serialized JSON string, hence
            // the two Parse calls. The inner object holds pager with PageSize 6, Table with
            // product names and Table1 with packages.
            var (_, json) = await _site.Post("/Home/ImageProduct_Global/en-us", ("page", "1"));
            var data = JsonDocument.Parse(JsonDocument.Parse(json).RootElement.GetProperty("DataObj").GetString()!).RootElement;
            Assert.Equal(6, data.GetProperty("pager").GetProperty("PageSize").GetInt32());
            Assert.Contains(data.GetProperty("dt").GetProperty("Table").EnumerateArray(), p => p.GetProperty("ProdEName").GetString() == "T5Acetone image");
            Assert.Contains(data.GetProperty("dt").GetProperty("Table1").EnumerateArray(), p => p.GetProperty("Package").GetString() == "1kg");
        }

        [Fact]
        public async Task Search_page_shows_english_hot_keywords()
        {
            Site.Load("chembook", "home");
            var (status, body) = await _site.Get("/Home/Search/zh-cn");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("T5Acetone", body);
            // The zh-cn search page must show the English hot keyword and not the Chinese one that
            // the zh-cn home page shows.
            Assert.DoesNotContain("T5丙酮", body);
        }
    }
}
