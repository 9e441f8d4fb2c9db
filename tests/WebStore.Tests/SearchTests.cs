/*
 * Checks keyword search, product lists, direct-sales lists, grade prices, overseas manufacturer
 * pages and a merchant storefront by calling the running site over HTTP through Site. xUnit builds
 * a new instance for each test, so the constructor reloads the search and users data and rebuilds
 * the Lucene index before every test, and each test starts from the same seeded rows. Site's
 * client does not follow redirects, so redirect cases read the Location header themselves. Get
 * returns HTML-decoded bodies, while Post returns raw text that the JSON cases parse.
 */
using System.Net;
using System.Text.Json;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>Keyword search (Lucene), product lists, direct sales and overseas manufacturers (issue 8).</summary>
    public class SearchTests
    {
        /// <summary>
        /// Each test gets its own client and cookie container, so a login or an added header in one
        /// test never carries into another.
        /// </summary>
        private readonly Site _site = new Site();

        /// <summary>
        /// Both loads go through Site's lock, because test classes running in parallel write the
        /// same tables.
        /// </summary>
        public SearchTests()
        {
            Site.Load("chembook", "search");
            Site.Load("telvalio", "users");
            // A constructor cannot await, so the calls block on Result. The check on "indexed"
            // stops the test here if the index build failed, before any search runs against a
            // stale index.
            var response = _site.Http.PostAsync("/LuceneIndex/Build", null).Result;
            Assert.Contains("indexed", response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public async Task Keyword_search_lists_chemicals_from_the_index_with_their_totals()
        {
            // An English name has to find CB89001 and show its Chinese name, MFCD number and the
            // per-source totals line exactly as rendered.
            var (status, body) = await _site.Get("/Search.aspx?keyword=T8Benzoic");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("CB89001", body);
            Assert.Contains("T8苯甲酸", body);
            Assert.Contains("MFCD89001", body);
            Assert.Contains("GN 1 | GW 1 | MSDS 1 | global 2 | reagent 5", body);
            // The search also logs one LogInfo row under MSearchCN with the keyword and a count of
            // 1, and exactly one such row must exist.
            Assert.Equal(1L, Convert.ToInt64(Site.Scalar("chembook", "SELECT COUNT(*) FROM LogInfo WHERE PageUrl='MSearchCN' AND SearchValue='T8Benzoic' AND SearchCount='1'")));
            (status, body) = await _site.Get("/Search.aspx?keyword=%22T8Benzoic");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("CB89001", body);

            // With this header the page answers as ajax JSON. It stays on this client for the rest
            // of this test only.
            _site.Http.DefaultRequestHeaders.Add("X-Requested-With", "XMLHttpRequest");
            // A CAS-style keyword must put CB89002 first in "datas", flagged as in the danger
            // catalogue.
            var (_, json) = await _site.Get("/Search.aspx?keyword=89-00-2");
            var first = JsonDocument.Parse(json).RootElement.GetProperty("datas")[0];
            Assert.Equal("CB89002", first.GetProperty("Id").GetString());
            Assert.True(first.GetProperty("IsInDangerCatalog").GetBoolean());
        }

        /// <summary>
        /// Each language page searches its own index. The German keyword carries a URL-encoded ä,
        /// and its case expects only the CB number.
        /// </summary>
        [Theory]
        [InlineData("/Search_EN.aspx?keyword=T8Benzoic", "T8Benzoic acid")]
        [InlineData("/Search_JP.aspx?keyword=T8Benzoic", "T8安息香酸")]
        [InlineData("/Search_DE.aspx?keyword=T8Benzoes%C3%A4ure", "CB89001")]
        public async Task Keyword_search_in_other_languages_uses_their_index(string url, string expected)
        {
            var (status, body) = await _site.Get(url);
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains(expected, body);
        }

        [Fact]
        public async Task A_lucene_keyword_goes_to_the_product_list()
        {
            // This Chinese keyword is answered with a 302 to the product list instead of a result
            // page. StartsWith is used because the rest of the Location holds the encoded keyword.
            var response = await _site.Http.GetAsync("/Search.aspx?keyword=T8%E8%AF%95%E5%89%82");
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.StartsWith("/ProductList.aspx?kwd=T8", response.Headers.Location!.OriginalString);
        }

        [Fact]
        public async Task Product_list_by_cb_number_shows_suppliers_packages_and_properties()
        {
            // A CB number opens the product list with supplier, package price, a property name and
            // the hazard-mark label.
            var (status, body) = await _site.Get("/ProductList.aspx?cbn=CB89001");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("T8华东试剂", body);
            Assert.Contains("500g ￥120.00", body);
            Assert.Contains("T8熔点", body);
            Assert.Contains("T8危险品标志", body);

            // Posting the same number with a=India returns JSON, in which "pm" is cut down to one
            // product from a single supplier.
            var (_, json) = await _site.Post("/ProductList.aspx", ("cbn", "CB89001"), ("a", "India"));
            var pm = JsonDocument.Parse(json).RootElement.GetProperty("pm");
            Assert.Equal(1, pm.GetProperty("TotalProduct").GetInt32());
            Assert.Equal("T8环球化工", pm.GetProperty("Products")[0].GetProperty("Supplier").GetProperty("SupplierName").GetString());
        }

        [Fact]
        public async Task Product_list_keyword_branches()
        {
            // Each kwd outcome is checked in turn. An exact name renders the list, and a partial
            // Chinese name marks the matched character with a red span.
            var (_, one) = await _site.Get("/ProductList.aspx?kwd=T8Benzoic%20acid");
            Assert.Contains("CB89001 T8苯甲酸 T8Benzoic acid", one);
            var (_, text) = await _site.Get("/ProductList.aspx?kwd=T8%E8%8B%AF%E7%94%B2");
            Assert.Contains("<span class=\"color_red\">苯</span>", text);
            // Several matches send the visitor back to the search page with the same keyword. A
            // request with no parameters goes to the product index.
            var several = await _site.Http.GetAsync("/ProductList.aspx?kwd=T8Twin");
            Assert.Equal("/Search.aspx?keyword=T8Twin", several.Headers.Location!.OriginalString);
            var none = await _site.Http.GetAsync("/ProductList.aspx");
            Assert.Equal("/ProductIndex.aspx", none.Headers.Location!.OriginalString);
        }

        [Fact]
        public async Task English_product_list_names_suppliers_in_english()
        {
            // The English list shows the English chemical name as heading and the supplier's
            // English name.
            var (_, body) = await _site.Get("/ProductList_EN.aspx?cbn=CB89001");
            Assert.Contains("<h1>T8Benzoic acid</h1>", body);
            Assert.Contains("T8Global Chem", body);
            // Several matches on the English list redirect to the English search page, not the
            // Chinese one.
            var several = await _site.Http.GetAsync("/ProductList_EN.aspx?kwd=T8Twin");
            Assert.Equal("/Search_EN.aspx?keyword=T8Twin", several.Headers.Location!.OriginalString);
        }

        [Fact]
        public async Task Direct_sales_list_sorts_and_marks_coupons_for_a_member()
        {
            // The guide must link to the list page, and the list by CB number shows the product
            // and the domestic supplier count.
            var (_, guide) = await _site.Get("/DirectSalesProductGuide.aspx");
            Assert.Contains("/DirectSalesProductList.aspx", guide);
            var (_, page) = await _site.Get("/DirectSalesProductList.aspx?cbn=CB89001");
            Assert.Contains("T8苯甲酸试剂", page);
            Assert.Contains("国内供应商 1", page);

            // Login keeps the site's cookies in this client, so the POST below is made as a
            // member.
            await _site.Login("T4buyer", "Test1234abc");
            var (_, json) = await _site.Post("/DirectSalesProductList.aspx", ("cbn", "CB89001"), ("sp", "false"));
            var root = JsonDocument.Parse(json).RootElement;
            // The first package price of each product is taken in the order returned. They must
            // come out ascending: 12, 30, 50, 88, 1500.
            var prices = root.GetProperty("productView").GetProperty("Products").EnumerateArray()
                .Select(p => p.GetProperty("PackAges")[0].GetProperty("Price").GetDecimal()).ToArray();
            Assert.Equal(new[] { 12.00m, 30.00m, 50.00m, 88.00m, 1500.00m }, prices);
            Assert.True(root.GetProperty("CouponList").GetBoolean());
            // CouponData is keyed by product id, and only 4689001 is marked as having a coupon.
            Assert.True(root.GetProperty("CouponData").GetProperty("4689001").GetBoolean());
            Assert.False(root.GetProperty("CouponData").GetProperty("4689002").GetBoolean());
        }

        [Fact]
        public async Task Direct_sales_list_sends_unclear_searches_back()
        {
            // Several matches and an unknown keyword both redirect to Search.aspx with the keyword
            // unchanged. No parameters go to the product index.
            var several = await _site.Http.GetAsync("/DirectSalesProductList.aspx?kwd=T8Twin");
            Assert.Equal("/Search.aspx?keyword=T8Twin", several.Headers.Location!.OriginalString);
            var unknown = await _site.Http.GetAsync("/DirectSalesProductList.aspx?kwd=T8nothing");
            Assert.Equal("/Search.aspx?keyword=T8nothing", unknown.Headers.Location!.OriginalString);
            var none = await _site.Http.GetAsync("/DirectSalesProductList.aspx");
            Assert.Equal("/ProductIndex.aspx", none.Headers.Location!.OriginalString);
            // An unknown value in cbn does not redirect. It renders the empty product query page
            // with status 200.
            var (status, body) = await _site.Get("/DirectSalesProductList.aspx?cbn=T8nothing");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("<h1>产品查询</h1>", body);
        }

        [Fact]
        public async Task Grade_prices_need_login()
        {
            // Without a login, the exact JSON with code -1 is returned instead of prices.
            var (_, anonymous) = await _site.Post("/Search/PriceOfGoodProduct", ("cbnumber", "CB89001"));
            Assert.Equal("{\"code\":-1,\"message\":\"未登录\"}", anonymous);
            await _site.Login("T4buyer", "Test1234abc");
            var (_, json) = await _site.Post("/Search/PriceOfGoodProduct", ("cbnumber", "CB89001"));
            // After login, "resultStr" holds one row per grade. The first row's grade and the
            // second row's price are checked.
            var rows = JsonDocument.Parse(json).RootElement.GetProperty("resultStr");
            Assert.Equal("T8银牌", rows[0].GetProperty("Grade").GetString());
            Assert.Equal(80.00m, rows[1].GetProperty("Price").GetDecimal());
        }

        [Fact]
        public async Task Overseas_manufacturers_page_and_its_ajax_list()
        {
            // The page is reached by a name slug with hyphens for spaces. The title, category and
            // a domestic supplier must appear.
            var (status, body) = await _site.Get("/Manufacturers/T8Benzoic-acid.htm");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("<title>T8Benzoic acid manufacturers and suppliers - zenmetro</title>", body);
            Assert.Contains("T8Organic acids", body);
            Assert.Contains("T8East Reagent", body);
            // The same chemical reached by its CAS slug with a=India names the area and leaves out
            // the domestic supplier.
            var (_, india) = await _site.Get("/Manufacturers/89-00-1.htm?a=India");
            Assert.Contains("suppliers in India", india);
            Assert.DoesNotContain("T8East Reagent", india);

            // The ajax list takes a page number and a package size (c=1kg). Its HTML fragment
            // keeps only the supplier with that size, and the page comes back as a string.
            var (_, json) = await _site.Post("/ProductList_Supplier.aspx", ("kwd", "CB89001"), ("page", "1"), ("c", "1kg"));
            var root = JsonDocument.Parse(json).RootElement;
            Assert.Contains("T8Global Chem", root.GetProperty("html").GetString());
            Assert.DoesNotContain("T8East Reagent", root.GetProperty("html").GetString());
            Assert.Equal("1", root.GetProperty("page").GetString());
        }
    

        [Fact]
        public async Task Merchant_storefront_lists_only_its_brand()
        {
            // Shop 30623 with brand 46 renders its own guide heading, and its list shows that
            // brand's package prices.
            var (_, guide) = await _site.Get("/Merchant/DirectSalesProductGuide.aspx?cbsid=30623&BrandId=46");
            Assert.Contains("<h1>3A直销产品导购</h1>", guide);
            var (_, list) = await _site.Get("/Merchant/DirectSalesProductList.aspx?cid=30623&bid=46&cbn=CB89001");
            Assert.Contains("1g ￥12.00", list);
            Assert.Contains("5g ￥50.00", list);
            // Brand 2 with no shop id must not show this brand's products.
            var (_, yf) = await _site.Get("/Merchant/DirectSalesProductList.aspx?bid=2&cbn=CB89001");
            Assert.DoesNotContain("T8Brand", yf);
            await _site.Login("T4buyer", "Test1234abc");
            // As a member, the storefront POST returns two products and a coupon flag for shop
            // 30623 and brand 46.
            var (_, json) = await _site.Post("/Merchant/DirectSalesProductList.aspx?cid=30623&bid=46", ("cbn", "CB89001"));
            var root = JsonDocument.Parse(json).RootElement;
            Assert.Equal(2, root.GetProperty("ProductData").GetProperty("TotalProduct").GetInt32());
            Assert.True(root.GetProperty("HaveCoupon").GetBoolean());
            // The about page echoes the shop and brand ids and the logged-in user name.
            var (_, about) = await _site.Get("/Ajax/Merchant/About3A?cid=30623&bid=46");
            Assert.Contains("(30623 / 46)", about);
            Assert.Contains("T4buyer", about);
        }

        [Fact]
        public async Task Merchant_storefront_redirects_other_shops_and_unclear_searches()
        {
            // A shop id that does not own brand 46 is redirected to the site-wide guide.
            var other = await _site.Http.GetAsync("/Merchant/DirectSalesProductList.aspx?cid=1&bid=46&cbn=CB89001");
            Assert.Equal("/DirectSalesProductGuide.aspx", other.Headers.Location!.OriginalString);
            // Several matches go to the merchant's ajax guide with the same shop and brand, and
            // that target answers 200.
            var several = await _site.Http.GetAsync("/Merchant/DirectSalesProductList.aspx?cid=30623&bid=46&kwd=T8Twin");
            Assert.Equal("/Ajax/Merchant/DirectSalesProductGuide?cbsid=30623&brandid=46", several.Headers.Location!.OriginalString);
            Assert.Equal(HttpStatusCode.OK, (await _site.Http.GetAsync(several.Headers.Location)).StatusCode);
            // A cbn that is not a known CB number renders the storefront's empty query page, and
            // the POST form returns ProductData as null.
            var (status, list) = await _site.Get("/Merchant/DirectSalesProductList.aspx?cid=30623&bid=46&cbn=T8Benzoic");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("<h1>3A 产品查询</h1>", list);
            Assert.Contains("\"ProductData\":null", (await _site.Post("/Merchant/DirectSalesProductList.aspx?cid=30623&bid=46", ("cbn", "T8Benzoic"))).Body);
            // The guide with a foreign shop id redirects the same way the list does.
            var guide = await _site.Http.GetAsync("/Merchant/DirectSalesProductGuide.aspx?cbsid=1&BrandId=46");
            Assert.Equal("/DirectSalesProductGuide.aspx", guide.Headers.Location!.OriginalString);
        }
    }
}
