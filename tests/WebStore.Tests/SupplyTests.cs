/*
 * Sends requests to the site through a Site helper and checks the HTML of the selling-lead and
 * chemical dictionary pages, and the 404 page with its log row. Each test class holds its own
 * Site. Data sets are loaded with Site.Load before the requests. The assertions match exact markup
 * fragments, so a change to the pages' HTML breaks them.
 */
using System.Net;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>Selling leads: the list, the search stub and one lead.</summary>
    public class SupplyTests
    {
        private readonly Site _site = new Site();

        public SupplyTests()
        {
            // xUnit builds a new instance for every test, so the t7-supply data set is loaded into
            // chembook again before each one.
            Site.Load("chembook", "t7-supply");
        }

        [Fact]
        public async Task Selling_lead_list_shows_the_newest_leads()
        {
            var (status, body) = await _site.Get("/SellingLeadList.aspx?start=0");
            Assert.Equal(HttpStatusCode.OK, status);
            // The link, title, seller and price text are matched as one exact fragment, so the
            // spacing between these fields matters.
            Assert.Contains("<a href=\"/SupplyInfo_79001.htm\">乙酸乙酯T7供应</a> T7上海试剂 面议", body);
            Assert.Contains("第1页", body);
        }

        [Fact]
        public async Task Search_supply_shows_an_empty_list()
        {
            var (status, body) = await _site.Get("/Supply/SearchSupply?key=T7");
            Assert.Equal(HttpStatusCode.OK, status);
            // A search whose key matches the loaded leads must still render no lead links at all.
            Assert.DoesNotContain("SupplyInfo_", body);
        }

        [Fact]
        public async Task Selling_lead_detail_shows_the_lead_its_catalog_and_related_leads()
        {
            var (_, body) = await _site.Get("/SupplyInfo_79001.htm");
            Assert.Contains("<dt>CAS</dt><dd>79-01-1</dd>", body);
            Assert.Contains("T7长期供应", body);
            Assert.Contains("T7有机溶剂", body);
            Assert.Contains("<a href=\"/SupplyInfo_79002.htm\">乙酸乙酯T7工业级</a> T7杭州化工", body);
        }

        [Fact]
        public async Task Unknown_selling_lead_answers_404_and_is_logged()
        {
            var (status, body) = await _site.Get("/SupplyInfo_79555.htm");
            Assert.Equal(HttpStatusCode.NotFound, status);
            Assert.Contains("not available in this language", body);
            // Reads the newest 404 log row whose KeyValue1 is the requested id and expects its
            // TwoModule to name the kind of page that was asked for.
            Assert.Equal("SupplyInfo", Site.Scalar("chembook", "SELECT TwoModule FROM LogInfo WHERE Module = '404' AND KeyValue1 = '79555' ORDER BY LogID DESC LIMIT 1"));
        }
    }

    /// <summary>Chemical dictionary entries.</summary>
    public class DictionaryTests
    {
        private readonly Site _site = new Site();

        [Fact]
        public async Task Dictionary_entry_with_entries_of_its_category()
        {
            // This class has no constructor, so the data set is loaded inside the test before the
            // first request.
            Site.Load("chembook", "t7-dictionary");
            var (_, body) = await _site.Get("/ProductDict_79001.htm");
            Assert.Contains("<h1>乙酸乙酯T7词条</h1>", body);
            Assert.Contains("T7无色透明液体", body);
            Assert.Contains("<a href=\"/ProductDict_79002.htm\">乙酸甲酯T7词条</a>", body);
            Assert.DoesNotContain("乙醇T7词条", body);
            var (_, missing) = await _site.Get("/ProductDict_79555.htm");
            Assert.Contains("not available in this language", missing);
        }
    }
}
