/*
 * Checks the Chinese news pages of a chemical and the English article pages on chembook. The
 * constructor loads the t7-news and t7-articles data sets, and since xUnit creates a new instance
 * per test, both are loaded before every test. Most checks compare exact HTML fragments, so a
 * change to link or heading markup fails them even when the text is right.
 */
using System.Net;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>Chemical news (zh-cn) and English articles.</summary>
    public class NewsTests
    {
        private readonly Site _site = new Site();

        public NewsTests()
        {
            Site.Load("chembook", "t7-news");
            Site.Load("chembook", "t7-articles");
        }

        [Fact]
        public async Task News_list_and_detail_of_a_chemical()
        {
            // The list for cb7901 must link news 79002. Detail 79001 must show its own title and
            // body and also link 79002.
            var (_, list) = await _site.Get("/NewsInfoall_cb7901.htm");
            Assert.Contains("<a href=\"/NewsInfo_79002.htm\">T7乙酸乙酯装置检修</a>", list);
            var (_, detail) = await _site.Get("/NewsInfo_79001.htm");
            Assert.Contains("<h1>T7乙酸乙酯市场上涨</h1>", detail);
            Assert.Contains("<p>T7华东市场价格上涨</p>", detail);
            Assert.Contains("<a href=\"/NewsInfo_79002.htm\">T7乙酸乙酯装置检修</a>", detail);
        }

        [Theory]
        [InlineData("/NewsInfoall_cb7999.htm")]
        [InlineData("/NewsInfo_79555.htm")]
        public async Task Unknown_chemical_or_news_is_not_supported(string url)
        {
            // An unknown chemical and an unknown news id both get the not-available page. The
            // status code is not checked here.
            var (_, body) = await _site.Get(url);
            Assert.Contains("not available in this language", body);
        }

        [Fact]
        public async Task Article_list_of_a_category_with_its_description_image_and_pager()
        {
            var (status, body) = await _site.Get("/Articlelist/T7-Solvent-News.htm");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("<title>T7-Solvent-News Articles List</title>", body);
            Assert.Contains("<div class=\"detail\">T7 all about solvents</div>", body);
            Assert.Contains("<img src=\"/img/t7-ea.png\"", body);
            Assert.Contains("T7 Ethyl acetate safety</a>", body);
            // The acetic-acid article must not appear as a link closing an h1 on this category
            // page.
            Assert.DoesNotContain("T7 Acetic acid grades</a></h1>", body);
            // Two articles on one page give "Page 1 of 1 (2)". Page 2 is still requested below and
            // must render with a Page2 title but without the page-1 article.
            Assert.Contains("Page 1 of 1 (2)", body);
            Assert.Contains("<a href=\"/Articlelist/T7-Acid-Guide.htm\">T7 Acid Guide</a>", body);
            var (_, page2) = await _site.Get("/Articlelist/T7-Solvent-News_page2.htm");
            Assert.Contains("<title>T7-Solvent-News Articles List Page2</title>", page2);
            Assert.DoesNotContain("T7 Ethyl acetate safety</a>", page2);
        }

        [Fact]
        public async Task Article_with_product_related_articles_and_supplier_prices()
        {
            var (_, body) = await _site.Get("/Article/t7-uses-of-ethyl-acetate.htm");
            Assert.Contains("<title>T7 Uses of ethyl acetate_Zenmetro</title>", body);
            // Expected blocks: the product linked to its English property page, a "You may like"
            // list starting with the safety article, a "See also" heading, and a supplier price
            // range with its unit.
            Assert.Contains("<a href=\"/ChemicalProductProperty_EN_CB7911.htm\">T7Ethyl acetate A</a>", body);
            Assert.Contains("<h3>You may like</h3><div><a href=\"/Article/t7-ethyl-acetate-safety.htm\">", body);
            Assert.Contains("<h3>See also</h3>", body);
            Assert.Contains("Lastest Price from T7Ethyl acetate A manufacturers", body);
            Assert.Contains("US $12.50-30.00</b>/kg", body);
            Assert.Contains("<strong>T7Ethyl acetate last</strong>", body);
        }
    }
}
