/*
 * Checks pages built from database data: the German and Japanese home pages on chembook, the
 * region picker JSON on telvalio, and the series topic page. The region picker answers with a
 * nested tree under short property names (pid, p, c, nid, n, a), and its depth follows the level
 * parameter. SeriesPageTests is a separate class because one of its tests drops a stored
 * procedure. xUnit runs the tests of one class one after the other, and the drop is undone in a
 * finally block by replaying the saved CREATE statement.
 */
using System.Net;
using System.Text.Json;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>Pages whose SQL the first commit holds: DE/JP home, region picker, series topic.</summary>
    public class DatabasePagesTests
    {
        private readonly Site _site = new Site();

        [Theory]
        [InlineData("de-de", "T3Lösungsmittel", "T3Ethanol", "T3Aceton")]
        [InlineData("ja-jp", "T3Solvents", "T3Acetone", "T3アセトン")]
        public async Task German_and_Japanese_home_pages_show_their_catalog_and_hot_keywords(string language, string catalog, string chemical, string hot)
        {
            Site.Load("chembook", "home-catalog");
            var (status, body) = await _site.Get("/Home/Index/" + language);
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains(catalog, body);
            Assert.Contains(chemical, body);
            Assert.Contains(hot, body);
            // Each language must leave out the other language's catalog name, so the page picks
            // catalog text by language rather than showing both.
            Assert.DoesNotContain(language == "de-de" ? "T3Solvents" : "T3Lösungsmittel", body);
        }

        [Fact]
        public async Task Region_picker_builds_the_three_level_tree()
        {
            Site.Load("telvalio", "regions");
            var (_, body) = await _site.Get("/City/GetCountryProvinceCity?language=zh-cn&level=3");
            // Single throws unless exactly one province has pid 9301, so a duplicated province
            // also fails here.
            var zhejiang = JsonDocument.Parse(body).RootElement.EnumerateArray().Single(p => p.GetProperty("pid").GetInt32() == 9301);
            Assert.Equal("浙江T3", zhejiang.GetProperty("p").GetString());
            // The first city under that province must be 杭州T3, and the first entry of its a list
            // must carry p "0571".
            var hangzhou = zhejiang.GetProperty("c").EnumerateArray().First();
            Assert.Equal("杭州T3", hangzhou.GetProperty("n").GetString());
            Assert.Equal("0571", hangzhou.GetProperty("a")[0].GetProperty("p").GetString());
            var jiangsu = JsonDocument.Parse(body).RootElement.EnumerateArray().Single(p => p.GetProperty("pid").GetInt32() == 9302);
            // A province without cities has no c property at all, rather than an empty array.
            Assert.False(jiangsu.TryGetProperty("c", out _));
        }

        [Fact]
        public async Task Region_picker_levels_and_languages()
        {
            Site.Load("telvalio", "regions");
            var (_, english) = await _site.Get("/City/GetCountryProvinceCity?language=en-us&level=2");
            // At level 2 the city object closes right after n, so cities carry no a list, and
            // en-us gives the English names.
            Assert.Contains("\"p\":\"ZhejiangT3\",\"c\":[{\"nid\":930101,\"n\":\"HangzhouT3\"}", english);
            var (_, provinces) = await _site.Get("/City/GetCountryProvinceCity?language=zh-cn&level=1");
            Assert.Contains("{\"pid\":9301,\"p\":\"浙江T3\"}", provinces);
            var (_, other) = await _site.Get("/City/GetCountryProvinceCity?language=ja-jp&level=1");
            // An unsupported language gets an empty body, not an empty JSON array.
            Assert.Equal("", other);
        }
    }

    /// <summary>The series page, and a failing procedure: run one after the other (same class).</summary>
    public class SeriesPageTests
    {
        private readonly Site _site = new Site();

        [Fact]
        public async Task Series_topic_page_shows_the_series_its_products_and_prices()
        {
            Site.Load("telvalio", "series");
            var (status, body) = await _site.Get("/SeriesProductList.aspx?SeriesNumber=T3SER");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("<title>阿托伐他汀T3列表_Zenmetro</title>", body);
            Assert.Contains("阿托伐他汀钙T3", body);
            Assert.Contains("阿托伐他汀杂质AT3", body);
            Assert.Contains("1234.50", body);
        }

        [Fact]
        public async Task A_failing_procedure_reaches_the_page_as_SqlException_with_the_database_message()
        {
            // SHOW CREATE PROCEDURE is MySQL syntax whose third column holds the CREATE statement.
            // That text is kept so finally can rebuild the procedure for the other test in this
            // class.
            var create = Site.Query("telvalio", "SHOW CREATE PROCEDURE SP_GetTelvaLioSeriesInfoByCbnumber_CN", 2);
            Site.Scalar("telvalio", "DROP PROCEDURE SP_GetTelvaLioSeriesInfoByCbnumber_CN");
            try
            {
                var (status, body) = await _site.Get("/SeriesProductList.aspx?SeriesNumber=T3SER");
                // With the procedure gone the page must answer 500, and its body must carry both
                // the SqlException type name and the database's own message.
                Assert.Equal(HttpStatusCode.InternalServerError, status);
                Assert.Contains("SqlException", body);
                Assert.Contains("SP_GetTelvaLioSeriesInfoByCbnumber_CN does not exist", body);
            }
            finally
            {
                Site.Scalar("telvalio", create);
            }
        }
    }
}
