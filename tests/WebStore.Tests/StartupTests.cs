/*
 * Checks behaviour that needs no seeded data: the client-address echo, static pages inside the
 * shared layout, the amp link of the English contact page, which languages routes accept, the
 * culture gate and a 404 for unknown controllers.
 */
using System.Net;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>Start-up, routes, the culture gate and the pages that need no database.</summary>
    public class StartupTests
    {
        private readonly Site _site = new Site();

        [Fact]
        public async Task GetIP_answers_the_client_address()
        {
            // The exact JSON is compared, and the address is loopback because the site is called
            // on 127.0.0.1.
            var (status, body) = await _site.Get("/Home/GetIP");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal("{\"success\":\"true\",\"ip\":\"127.0.0.1\"}", body);
        }

        /// <summary>
        /// Each page must answer 200, contain its own text and link the layout stylesheet, which
        /// shows the layout was applied.
        /// </summary>
        [Theory]
        [InlineData("/RiskAndSafety.htm", "Risk and Safety Statements")]
        [InlineData("/help/help_nfpa.aspx", "NFPA 704")]
        [InlineData("/ContactUS.aspx", "联系我们")]
        [InlineData("/ContactUS_en.aspx", "Contact Us")]
        [InlineData("/Error/Index", "页面不存在")]
        public async Task Static_pages_render_in_the_layout(string url, string text)
        {
            var (status, body) = await _site.Get(url);
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains(text, body);
            Assert.Contains("/Content/site.css", body);
        }

        [Fact]
        public async Task Only_the_English_contact_page_links_its_amp_page()
        {
            var (_, english) = await _site.Get("/ContactUS_en.aspx");
            var (_, chinese) = await _site.Get("/ContactUS.aspx");
            // The English page carries the absolute amp URL, and the Chinese page has no amphtml
            // link at all.
            Assert.Contains("https://amp.zenmetro.example/ContactUS_en.aspx", english);
            Assert.DoesNotContain("amphtml", chinese);
        }

        [Fact]
        public async Task A_language_outside_the_five_matches_no_route()
        {
            // fr-fr is not one of the accepted languages, so no route matches and the answer is
            // 404.
            var (status, _) = await _site.Get("/Error/Index/fr-fr");
            Assert.Equal(HttpStatusCode.NotFound, status);
        }

        [Fact]
        public async Task Culture_gate_answers_NotSupportGobalization_as_a_page()
        {
            // A page not offered in en-us still answers 200, with a message that names the
            // culture.
            var (status, body) = await _site.Get("/Quote/Index/en-us/1");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("not available in this language", body);
            Assert.Contains("en-us", body);
        }

        [Fact]
        public async Task Unknown_controller_is_404()
        {
            var (status, _) = await _site.Get("/NoSuchThing/Index/zh-cn");
            Assert.Equal(HttpStatusCode.NotFound, status);
        }
    }
}
