/*
 * Checks the chembook listing, catalog, supplier, spectrum, MSDS and drug-manual pages by fetching
 * their rewritten .htm and MVC addresses and matching fragments of the HTML. Most checks go
 * through Page, which requires a 200. Unknown ids and out-of-range pages are expected to render
 * the NotSupported text rather than an error status. The exceptions are the product-detail 404 and
 * the legacy-address redirects, which read the raw response.
 */
using System.Net;
using Xunit;

namespace WebStore.Tests
{
    /// <summary>Chemical listings, catalog tree, supplier product pages, spectra, MSDS and drug manual (issue 6).</summary>
    public class ChemicalListsTests
    {
        /// <summary>
        /// The text rendered, with status 200, for missing chemicals, suppliers, spectra, documents
        /// and pages past the end.
        /// </summary>
        private const string NotSupported = "This page is not available in this language";
        /// <summary>
        /// Each test gets its own instance, and so its own client.
        /// </summary>
        private readonly Site _site = new Site();

        public ChemicalListsTests()
        {
            // Runs before every test, so each one starts from the same chemical-lists seed.
            Site.Load("chembook", "chemical-lists");
        }

        /// <summary>
        /// Fails the test on any status but 200, then returns the HTML.
        /// </summary>
        private async Task<string> Page(string url)
        {
            var (status, body) = await _site.Get(url);
            Assert.Equal(HttpStatusCode.OK, status);
            return body;
        }

        [Fact]
        public async Task New_chemicals_are_listed_newest_first_on_two_pages()
        {
            // Newest first: page 1 starts with chemical 1 and stops before CB69021. That chemical
            // appears on page 2, with a link to its English property page.
            var first = await Page("/ShowAllNewProductList_1.htm");
            Assert.Contains("T6乙醇1</a>", first);
            Assert.Contains("2099-12-30", first);
            Assert.DoesNotContain("CB69021", first);
            var second = await Page("/ShowAllNewProductList_2_EN.htm");
            Assert.Contains("T6 Ethanol 21</a>", second);
            Assert.Contains("/ProductChemicalProperties" + "CB69021_en.htm", second);
            // A page number far past the end still answers 200 with the not-available text.
            Assert.Contains(NotSupported, await Page("/ShowAllNewProductList_99999.htm"));
        }

        [Fact]
        public async Task General_chemicals_are_paged()
        {
            var first = await Page("/CASDetailList_1.htm");
            Assert.Contains("T6乙醇20</a>", first);
            Assert.DoesNotContain("T6乙醇21<", first);
            var second = await Page("/CASDetailList_2_en.htm");
            Assert.Contains("T6 Ethanol 21</a>", second);
            // The footer reads page 2 of 2 with 21 items. That fits 20 per page: page 1 ends at
            // item 20, and item 21 is alone on page 2.
            Assert.Contains("2 / 2 (21)", second);
        }

        [Fact]
        public async Task Chemicals_by_CAS_index_in_each_language()
        {
            // Page 1 of the CAS index shows the index name, the first chemical and item 20's CAS
            // number. Page 2, in Japanese, shows item 21 and no longer item 20.
            var first = await Page("/ShowAllProductByIndexID_CAS_69001_1.htm");
            Assert.Contains("T6-CAS", first);
            Assert.Contains("T6乙醇1</a>", first);
            Assert.Contains("69900-20-1", first);
            var second = await Page("/ShowAllProductByIndexID_CAS_69001_2_jp.htm");
            Assert.Contains("T6エタノール21</a>", second);
            Assert.DoesNotContain("69900-20-1", second);
            // German pages link to chemicals in the ChemicalProductProperty_DE_ form. Page 3 of a
            // two-page index gives the not-available text.
            Assert.Contains("/ChemicalProductProperty_DE_CB69001.htm", await Page("/ShowAllProductByIndexID_CAS_69001_1_de.htm"));
            Assert.Contains(NotSupported, await Page("/ShowAllProductByIndexID_CAS_69001_3_en.htm"));
        }

        [Fact]
        public async Task Product_index_lists_cas_indexes_and_chemicals()
        {
            // The product index links back to page 1 of its CAS index under the index name.
            var japanese = await Page("/ShowAllProductByIndexID_69001_2_jp.htm");
            Assert.Contains("/ShowAllProductByIndexID_69001_1_jp.htm\">T6-CAS", japanese);
            Assert.Contains("T6エタノール21</a>", japanese);
            // The MVC route with a culture segment and a page query serves the same list as the
            // .htm form.
            Assert.Contains("T6乙醇1</a>", await Page("/Chemical/IndexProduct/zh-cn/69001?page=1"));
        }

        [Fact]
        public async Task Catalog_tree_roots_children_and_chemicals()
        {
            // The English root lists the top node and links its child. The Japanese root and the
            // MVC route render the same tree.
            var english = await Page("/ProductCatalog_EN.htm");
            Assert.Contains("T6 Organics", english);
            Assert.Contains("/ProductCatalog_EN/69002.htm\">T6 Alcohols", english);
            Assert.Contains("T6 アルコール", await Page("/ProductCatalog_JP.htm"));
            Assert.Contains("/ProductCatalog_EN/69001.htm\">T6 Organics", await Page("/Chemical/ProductCatalog/en-us"));

            var child = await Page("/ProductCatalog_EN/69002.htm");
            // A child node links back to its parent. Item 21 is on the node's first page and
            // absent from the "-2" page.
            Assert.Contains("<a href=\"/ProductCatalog_EN/69001.htm\">T6 Organics</a>", child);
            Assert.Contains("T6 Ethanol 21</a>", child);
            Assert.DoesNotContain("T6 Ethanol 21</a>", await Page("/ProductCatalog_EN/69002-2.htm"));
            Assert.Contains("T6エタノール1</a>", await Page("/ProductCatalog_JP/69012.htm"));
        }

        [Fact]
        public async Task Chinese_catalog_node_shows_children_news_and_supply()
        {
            // The Chinese node lists its child node, and the child lists chemicals, a market-news
            // link and supplier products.
            Assert.Contains("/ChemicalProductsList_69022.htm\">T6醇类", await Page("/ChemicalProductsList_69021.htm"));
            var node = await Page("/ChemicalProductsList_69022.htm");
            Assert.Contains("T6乙醇1</a>", node);
            Assert.Contains("/News/69001.htm\">T6乙醇 行情", node);
            Assert.Contains("T6 Ethanol 1 absolute", node);
        }

        [Fact]
        public async Task English_supplier_product_detail()
        {
            // The title joins the product name and the supplier name. The page also shows package,
            // details, image and a link to the same supplier's next product.
            var body = await Page("/ProductDetail_EN_69001.htm");
            Assert.Contains("<title>T6 Ethanol 1 reagent - T6 Supplier 01</title>", body);
            Assert.Contains("T6 500ml", body);
            Assert.Contains("T6 Water", body);
            Assert.Contains("T6 Manufacturer", body);
            Assert.Contains("/img/t6-ethanol.png", body);
            Assert.Contains("/ProductDetail_EN_69002.htm\">T6 Ethanol 2 reagent", body);
            // An unknown product id here answers 404, unlike the list pages.
            var (status, _) = await _site.Get("/ProductDetail_EN_69999.htm");
            Assert.Equal(HttpStatusCode.NotFound, status);
        }

        [Fact]
        public async Task One_chemical_at_one_supplier()
        {
            // Only supplier 02's offer of the chemical is shown, so supplier 01's reagent product
            // must be absent.
            var body = await Page("/SupplierMultiProduct.aspx?CBNumber=CB69001&CBSID=69002");
            Assert.Contains("T6供应商02", body);
            Assert.Contains("T6乙醇1</a>", body);
            Assert.Contains("T6 Ethanol 1 absolute", body);
            Assert.DoesNotContain("T6 Ethanol 1 reagent", body);
            Assert.Contains("T6 Supplier 01", await Page("/SupplierMultiProduct_EN.aspx?CBNumber=CB69001&CBSID=69001"));
            // An unknown supplier or an unknown chemical each give the not-available text.
            Assert.Contains(NotSupported, await Page("/SupplierMultiProduct.aspx?CBNumber=CB69001&CBSID=69999"));
            Assert.Contains(NotSupported, await Page("/SupplierMultiProduct.aspx?CBNumber=CB69999&CBSID=69001"));
        }

        [Fact]
        public async Task Suppliers_by_index_and_their_products()
        {
            // Supplier 21 is on page 2, not page 1, so this index also pages after 20.
            var first = await Page("/ShowAllProductByIndexID_Supplier_69002_1_DE.htm");
            Assert.Contains("/ShowSupplierProductsDetail_69001_1_DE.htm\">T6 Supplier 01", first);
            Assert.DoesNotContain("T6 Supplier 21", first);
            Assert.Contains("T6 Supplier 21", await Page("/ShowAllProductByIndexID_Supplier_69002_2_JP.htm"));

            // The supplier page carries the supplier's contact e-mail, and its page 2 carries
            // product 21.
            var products = await Page("/ShowSupplierProductsDetail_69001_2_DE.htm");
            Assert.Contains("t6s1@example.com", products);
            Assert.Contains("T6 Ethanol 21</a>", products);
            Assert.Contains("T6エタノール1</a>", await Page("/ShowSupplierProductsDetail_69001_1_JP.htm"));
        }

        [Fact]
        public async Task Legacy_address_redirects_to_its_new_place()
        {
            // The client is used directly, since a 302 would fail Page. EndsWith allows an
            // absolute or relative Location.
            var moved = await _site.Http.GetAsync("/ReWrite/T6old.htm");
            Assert.Equal(HttpStatusCode.Redirect, moved.StatusCode);
            Assert.EndsWith("/ProductCatalog_EN.htm", moved.Headers.Location!.OriginalString);
            var unknown = await _site.Http.GetAsync("/ReWrite/T6unknown.htm");
            // A legacy name that is not mapped goes to the error page.
            Assert.EndsWith("/Error/Index", unknown.Headers.Location!.OriginalString);
        }

        [Fact]
        public async Task Spectrum_page_with_related_spectra_and_suppliers()
        {
            // The spectrum page for a CAS number and type shows the image and links the same
            // compound's other spectra. It also lists its suppliers.
            var body = await Page("/Spectrum_69900-01-1_IR.htm");
            Assert.Contains("T6乙醇1 IR", body);
            Assert.Contains("/img/t6-ir.png", body);
            Assert.Contains("/Spectrum_69900-01-1_1HNMR.htm", body);
            Assert.Contains("T6供应商02", body);
            Assert.Contains("T6 Ethanol 1 1HNMR", await Page("/SpectrumEN_69900-01-1_1HNMR.htm"));
            Assert.Contains(NotSupported, await Page("/Spectrum_69900-99-1_IR.htm"));
        }

        [Fact]
        public async Task Msds_list_and_documents()
        {
            // The MSDS list links each chemical to its document. The _EN suffix selects the
            // English list and document.
            var first = await Page("/ProductMSDSList_1.htm");
            Assert.Contains("/ProductMSDSDetailCB69001.htm\">T6乙醇1", first);
            Assert.Contains("T6 Ethanol 21</a>", await Page("/ProductMSDSList_2_EN.htm"));
            var chinese = await Page("/ProductMSDSDetailCB69001.htm");
            Assert.Contains("T6 危险性概述", chinese);
            Assert.Contains("T6 Hazards identification", await Page("/ProductMSDSDetailCB69002_EN.htm"));
            Assert.Contains(NotSupported, await Page("/ProductMSDSDetailCB69999.htm"));
        }

        [Fact]
        public async Task Drug_manual_and_2005_drug_database()
        {
            // Drug pages are addressed by a name slug and a suffix: _MDSMS for the manual and
            // _YWYYSJK for the 2005 database entry.
            var manual = await Page("/T6aspirin_MDSMS.htm");
            Assert.Contains("<h1>T6阿司匹林</h1>", manual);
            Assert.Contains("T6 用于解热镇痛", manual);
            Assert.Contains("T6供应商01", manual);
            Assert.Contains("T6 2005版 用法用量", await Page("/T6aspirin_YWYYSJK.htm"));
            Assert.Contains(NotSupported, await Page("/T6none_MDSMS.htm"));
            // A slug containing digits also resolves to its drug.
            Assert.Contains("<h1>T6布洛芬</h1>", await Page("/T6ibuprofen789_MDSMS.htm"));
        }
    }
}
