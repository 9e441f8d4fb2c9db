/*
 * Tests the reagent price and quote pages over HTTP and checks the rendered HTML for substrings of
 * seeded rows. Each class loads its named data set into the "chembook" database in its
 * constructor. xUnit builds a new class instance for every test, so the load runs before each one.
 * Every check matches markup or text exactly, so a change in a template breaks these tests even
 * when the data is right.
 */
using System.Net;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>Reagent price pages (by CAS; by name, CAS or IUPAC name) and the redirect to a price's supplier.</summary>
    public class PriceTests
    {
        /// <summary>
        /// The redirect test below uses this object's Http client directly, because only the raw
        /// response carries the Location header; Get returns just status and body.
        /// </summary>
        private readonly Site _site = new Site();

        public PriceTests()
        {
            Site.Load("chembook", "t7-prices");
        }

        [Fact]
        public async Task Chinese_price_page_lists_the_reagent_prices_of_a_CAS_number()
        {
            // The CAS page in Chinese shows a title built from the chemical's name and links each
            // supplier through the redirect route keyed by price id, 79002 here. It also lists the
            // related chemical 79-02-2.
            var (status, body) = await _site.Get("/PriceReagent_79-01-1.htm");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("<title>乙酸乙酯T7价格_Zenmetro</title>", body);
            Assert.Contains("/Redirect/PriceReagent/zh-cn/79002\">T7Macklin</a>", body);
            Assert.Contains("T7-ethyl-acetate-AR", body);
            Assert.Contains("T7Boiling point", body);
            Assert.Contains("乙酸T7</a> 79-02-2", body);
            // This seeded price appears on the English page below but must not appear on the
            // Chinese one.
            Assert.DoesNotContain("T7Chemsky", body);
        }

        [Fact]
        public async Task Chinese_price_page_of_an_unknown_CAS_number_is_not_supported()
        {
            // Only the body is checked: an unknown CAS yields the "not available" text, whatever
            // the status code is.
            var (_, body) = await _site.Get("/PriceReagent_79-99-9.htm");
            Assert.Contains("not available in this language", body);
        }

        [Fact]
        public async Task English_price_page_pages_the_reagent_prices_five_at_a_time_and_logs_the_view()
        {
            // The page is reached by name, with %20 for the space. Six prices at five per page
            // give ceil(6/5) = 2 pages, so one seeded price is pushed to page 2.
            var (status, body) = await _site.Get("/Price/T7Ethyl%20acetate.htm");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("CB Number: CB7901", body);
            Assert.Contains("/CASEN_79-01-1.htm", body);
            Assert.Contains("kwd=T7Ethyl acetate&order=7", body);
            Assert.Contains("T7 Ethyl acetate is a colourless liquid.", body);
            Assert.Contains("H225 T7 Highly flammable", body);
            Assert.Contains("T7Chemsky 99% 1t $8800.00", body);
            Assert.Contains("T7Adamas</a> AR 25L $700.00", body);
            Assert.DoesNotContain("T7Bide</a>", body);
            Assert.Contains("Page 1 of 2 (6 prices)", body);

            // Page 2 is addressed by CAS with a "_2" suffix and holds the sixth price. A price
            // from page 1 must not repeat here.
            var (_, page2) = await _site.Get("/Price/79-01-1_2.htm");
            Assert.Contains("T7Bide</a> AR 200L $5000.00", page2);
            Assert.DoesNotContain("T7Aladdin</a>", page2);
            // Both page views above log an MPriceEN row for CB7901, so at least two such rows must
            // exist.
            Assert.True(Convert.ToInt32(Site.Scalar("chembook", "SELECT COUNT(*) FROM LogInfo WHERE PageUrl = 'MPriceEN' AND CBNumber = 'CB7901'")) >= 2);
        }

        [Fact]
        public async Task English_price_page_finds_a_chemical_by_IUPAC_name_and_shows_no_pages_without_prices()
        {
            // The IUPAC name resolves to CB7902, which has no prices: ceil(0/5) = 0 pages, hence
            // "Page 1 of 0".
            var (_, body) = await _site.Get("/Price/T7ethanoic%20acid.htm");
            Assert.Contains("CB Number: CB7902", body);
            Assert.Contains("Page 1 of 0", body);
        }

        [Fact]
        public async Task Reagent_price_redirect_goes_to_the_supplier_url()
        {
            var response = await _site.Http.GetAsync("/Redirect/PriceReagent/en-us/79003");
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Equal("http://t7-energy.example/p/79003", response.Headers.Location!.ToString());
        }
    }

    /// <summary>Quotes of a chemical and one quote.</summary>
    public class QuoteTests
    {
        private readonly Site _site = new Site();

        public QuoteTests()
        {
            // Loads the quote rows into "chembook" before every test.
            Site.Load("chembook", "t7-quotes");
        }

        [Fact]
        public async Task Quote_list_and_detail()
        {
            // The list page for cb7901 links each quote to its detail page by quote id and shows
            // purity and unit price.
            var (_, list) = await _site.Get("/PriceInfoall_cb7901.htm");
            Assert.Contains("<a href=\"/PriceInfo_79002.htm\">T7杭州化工</a> 98% ￥95.50/kg", list);
            Assert.Contains("T7上海试剂", list);
            var (_, detail) = await _site.Get("/PriceInfo_79001.htm");
            Assert.Contains("<dd>￥120.00/kg</dd>", detail);
            Assert.Contains("T7现货供应", detail);
        }

        [Theory]
        [InlineData("/PriceInfoall_cb7999.htm")]
        [InlineData("/PriceInfo_79999.htm")]
        public async Task Unknown_chemical_or_quote_is_not_supported(string url)
        {
            // Runs once per URL: an unknown chemical and an unknown quote id both render the same
            // "not available" text.
            var (_, body) = await _site.Get(url);
            Assert.Contains("not available in this language", body);
        }
    }
}
