/*
 * Runs chemical and product searches and turns each into a JSON reply or a rendered view. Index
 * queries a Lucene index on disk, picked by language. ProductList, ProductList_EN and
 * DirectSalesProductList resolve a CB number or keyword into a ProductSearchResultView through the
 * ProductSearch, ProductSearchEN and DirectSalesProductSearch helpers. Each of these actions first
 * checks _chemicalService.VerifyIP, then reads filter conditions from the form on POST or from the
 * query string otherwise, then calls a private Search* method that returns its results through ref
 * parameters. A true return from a Search* method makes the action redirect to a keyword search
 * page. Searches and visits are recorded through MLog.AddLog, and first-page searches also go
 * through GetSearchKeyValue.
 */
using Com.ZenmeTro.Member;
using Com.ZenmeTro.Product.Model;
using Com.ZenmeTro.Product.Repository;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.Member;
using Com.ZenmeTro.Infrastructure.Utility;
using Lucene.Net.Documents;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.QueryParsers.Classic;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using Com.ZenmeTro.Utils;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.M.WebStore.App_Start;
namespace Com.ZenmeTro.M.WebStore.Controllers
{
    [HandleError]
    [NoOverWriteAttibute]
    public class SearchController : BaseController
    {
        /// <summary>
        /// Gives the IP check that guards Index and each product list action, plus the
        /// precise-match lookup and the per-chemical resource counts that Index uses.
        /// </summary>
        private readonly IChemicalService _chemicalService;
        /// <summary>
        /// Used only by DirectSalesProductList, and only when its search found products, to load
        /// the user's coupons and the lists returned by GetNoUseCouponBrandId and
        /// GetNoUseCouponBrandProductPackageId.
        /// </summary>
        private readonly IMarketingCouponService _marketingCouponService;

        /// <summary>
        /// Only these two services are injected; the search helpers (ProductSearch,
        /// ProductSearchEN, DirectSalesProductSearch) are created with new inside each method that
        /// needs them.
        /// </summary>
        public SearchController(IChemicalService chemicalService, IMarketingCouponService marketingCouponService)
        {
            _chemicalService = chemicalService;
            _marketingCouponService = marketingCouponService;
        }

        /// <summary>
        /// Searches the Lucene index and returns at most 10 hits per page. For the default language
        /// it can redirect to ProductList.aspx instead. For en-us, ja-jp and de-de it renders a
        /// language-specific view. For other languages an AJAX request gets JSON.
        /// </summary>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Index(string keyword, int? page, string language)
        {
            // Null and empty keywords both become "", so the concatenation, escaping and logging
            // below always get a string.
            if (string.IsNullOrEmpty(keyword))
            {
                keyword = "";
            }

            // Stays "" until the result loop, which sets it to the Id of each hit in turn, so it
            // ends as the last hit's Id.
            string lastId = "";
            IList<ChemicalFromSearch> result = new List<ChemicalFromSearch>();

            // Built from the current path and query string, so the alternate page carries the same
            // keyword and page parameters.
            ViewBag.AmpHtmlHref = "https://amp.zenmetro.example" + Request.Url.PathAndQuery;
            // Null, zero and negative pages all become 1; for example page=-3 is treated as page
            // 1.
            if (page == null)
            {
                page = 1;
            }
            else if (page <= 0)
            {
                page = 1;
            }
            // Ten results per page; the collector size and the GetTopDocs offset below are both
            // derived from these two values.
            PagerSetting pageSetting = new PagerSetting(page.Value, 10);

            // Filled in two places: CBNumber from the first precise match while the query is
            // built, and the module fields only on page 1, where it is also written.
            LogInfo logs = new LogInfo();
            // When the IP check fails, the whole Lucene block is skipped, result stays empty, and
            // the view or JSON is produced with no hits but with the normalized pager.
            if (_chemicalService.VerifyIP(GetClientIP.WebClientIP))
            {
                // The setting is combined with the application base directory at the
                // FSDirectory.Open call; Path.Combine returns the setting unchanged if it is an
                // absolute path.
                string directory = System.Configuration.ConfigurationManager.AppSettings["LuceneIndexDirectory"];
                ProductSearch ps = new ProductSearch();
                // Only the default-language path can keep this flag true; the en-us, ja-jp and
                // de-de branches switch to their own index directories and clear it, so those
                // requests never redirect.
                bool searchKeyWordsIsLucene = ps.GetSearchKeyWordsIsLucene(keyword);
                if (Regex.IsMatch(language, @"^en-us$", RegexOptions.IgnoreCase))
                {
                    directory = System.Configuration.ConfigurationManager.AppSettings["LuceneIndexDirectoryEN"];
                    searchKeyWordsIsLucene = false;
                }
                else if (Regex.IsMatch(language, @"^ja-jp$", RegexOptions.IgnoreCase))
                {
                    directory = System.Configuration.ConfigurationManager.AppSettings["LuceneIndexDirectoryJP"];
                    searchKeyWordsIsLucene = false;
                }
                else if (Regex.IsMatch(language, @"^de-de$", RegexOptions.IgnoreCase))
                {
                    directory = System.Configuration.ConfigurationManager.AppSettings["LuceneIndexDirectoryDE"];
                    searchKeyWordsIsLucene = false;
                }

                // Hands the keyword, URL-encoded, to the ProductList.aspx page and skips the
                // Lucene search completely.
                if (searchKeyWordsIsLucene)
                {
                    return Redirect("/ProductList.aspx?kwd=" + Server.UrlEncode(keyword));
                }
                // A fresh directory and reader are opened on every request and released in the
                // finally block, so no index handle outlives the call.
                Lucene.Net.Store.Directory indexDir = FSDirectory.Open(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, directory));
                IndexSearcher searcher = new IndexSearcher(Lucene.Net.Index.DirectoryReader.Open(indexDir));
                try
                {

                    var keyWord = string.Empty;
                    // Precise matches for the raw keyword; each one's ChemicalId is added to the
                    // query text ahead of the keyword itself.
                    var chemicalByCas = _chemicalService.GetPrecisionChemicalForSearch(keyword);
                    bool isFirst = true;
                    // The isFirst flag makes only the first match's ID go into the log record,
                    // while every match's ID goes into the query.
                    foreach (ChemicalPrecisionKeyWordViewModel chemical in chemicalByCas)
                    {
                        if (isFirst)
                        {
                            logs.CBNumber = Utils.Utils.GetString(chemical.ChemicalId);
                            isFirst = false;
                        }
                        // Each ID is repeated six times. With one match "CB1" and keyword "acid",
                        // keyWord becomes "CB1 CB1 CB1 CB1 CB1 CB1 acid". Each copy parses into
                        // its own clause, so documents that contain the ID collect score from all
                        // six clauses.
                        keyWord += chemical.ChemicalId + " " + chemical.ChemicalId + " " + chemical.ChemicalId + " " + chemical.ChemicalId + " " + chemical.ChemicalId +
                            " " + chemical.ChemicalId + " ";
                    }
                    // The keyword is URL-decoded before it is escaped, so characters that arrive
                    // percent-encoded are escaped as well. Each ideographic full stop "。" is
                    // turned into a comma first.
                    keyWord += QueryParserBase.Escape(HttpUtility.UrlDecode(keyword).Replace("。", ","));


                    // The analyzer and the parser must use the same Lucene version constant. Terms
                    // without a field prefix search the MainText field, and the classic parser
                    // joins them with OR by default.
                    Analyzer analyzer = new StandardAnalyzer(Lucene.Net.Util.LuceneVersion.LUCENE_48);
                    QueryParser parser = new QueryParser(Lucene.Net.Util.LuceneVersion.LUCENE_48, "MainText", analyzer);
                    // QueryParser treats the combined string as query syntax. The keyword is escaped
                    // above, so its quotes, brackets and wildcards are read as plain text.
                    Query query = parser.Parse(keyWord);
                    // Collects page × pageSize top hits; for page 3 the expression is (2×10)+10 =
                    // 30, enough to reach the last hit on that page.
                    TopScoreDocCollector collector = TopScoreDocCollector.Create((((pageSetting.Page - 1) * pageSetting.PageSize) + pageSetting.PageSize), false);
                    searcher.Search(query, collector);
                    // Skips the earlier pages' hits and keeps one page; for page 3 it returns hits
                    // 21–30, or fewer, or none if the index has fewer than 21 matches.
                    TopDocs topDocs = collector.GetTopDocs((pageSetting.Page - 1) * pageSetting.PageSize, pageSetting.PageSize);
                    // TotalHits counts every match, not just the ones collected, so SetPages sees
                    // the full result size.
                    int totalCount = topDocs.TotalHits;
                    pageSetting.SetPages(totalCount);

                    int endIndex = ((pageSetting.Page - 1) * pageSetting.PageSize) + pageSetting.PageSize - 1;
                    if (endIndex > totalCount)
                    {
                        endIndex = totalCount;
                    }
                    // Search logging happens only on the first page, so paging through results
                    // does not log the same search again.
                    if (pageSetting.Page <= 1)
                    {
                        logs.Module = "BookScore";
                        logs.LogType = "4";
                        logs.TwoModule = "CN";
                        logs.PageUrl = @"MSearch";
                        logs.ThreeModule = @"SearchKeyValue";
                        logs.IP = Request.UserHostAddress;
                        logs.SearchValue = string.IsNullOrEmpty(keyword) ? lastId : keyword;

                        // Each language sends its own source tag to GetSearchKeyValue and
                        // overwrites the CN defaults in logs; any other language keeps TwoModule
                        // "CN" and PageUrl "MSearch".
                        if (Regex.IsMatch(language, @"^en-us$", RegexOptions.IgnoreCase))
                        {
                            GetSearchKeyValue(Request.UserHostAddress, keyword, totalCount, "MSearchEN");
                            logs.TwoModule = "EN";
                            logs.PageUrl = @"MSearchEN";
                        }
                        else if (Regex.IsMatch(language, @"^ja-jp$", RegexOptions.IgnoreCase))
                        {
                            GetSearchKeyValue(Request.UserHostAddress, keyword, totalCount, "MSearchJP");
                            logs.TwoModule = "JP";
                            logs.PageUrl = @"MSearchJP";
                        }
                        else if (Regex.IsMatch(language, @"^de-de$", RegexOptions.IgnoreCase))
                        {
                            GetSearchKeyValue(Request.UserHostAddress, keyword, totalCount, "MSearchDE");
                            logs.TwoModule = "DE";
                            logs.PageUrl = @"MSearchDE";
                        }
                        else
                        {
                            GetSearchKeyValue(Request.UserHostAddress, keyword, totalCount, "MSearchCN");
                        }
                        // Written after GetSearchKeyValue, so a first-page search adds two log
                        // entries: the keyword and count, then this BookScore record.
                        MLog.AddLog(logs);
                    }
                    // Loads each hit's stored fields and turns it into a ChemicalFromSearch; the
                    // fields are read by name from the index document.
                    foreach (ScoreDoc scoreDoc in topDocs.ScoreDocs)
                    {
                        Document doc = searcher.Doc(scoreDoc.Doc);
                        ChemicalFromSearch cfs = new ChemicalFromSearch();
                        cfs.Id = doc.Get("CBNumber");
                        cfs.EnglishName = doc.Get("ProdEName");
                        cfs.ChineseName = doc.Get("ProdCName");
                        cfs.JPName = doc.Get("ProdJPName");
                        // The German name is read from the same stored field as the English name.
                        cfs.DEName = doc.Get("ProdEName");
                        cfs.Cas = doc.Get("CAS");
                        cfs.MW = doc.Get("MW");
                        cfs.MF = doc.Get("MF");
                        cfs.Mdl = doc.Get("MDLNumber");
                        // Because a fixed prefix is added, StructImg is never empty, even when
                        // StructureUrl is missing.
                        cfs.StructImg = "https://www.zenmetro.example/" + doc.Get("StructureUrl");
                        if (!string.IsNullOrEmpty(cfs.StructImg))
                        {
                            // Lowercases the whole URL and replaces "gif" with "mol"; for example
                            // ".../CB1.GIF" becomes ".../cb1.mol".
                            cfs.MolFile = cfs.StructImg.ToLower().Replace("gif", "mol");
                        }
                        cfs.ChemicalId = doc.Get("CBNumber");
                        // One service call per hit, so a full page makes ten calls; the returned
                        // counts and the danger-catalog flag are copied onto the result.
                        TotalChemicalViewModel totalChemicalViewModel = _chemicalService.TotalChemicalResources(cfs.ChemicalId);
                        cfs.GNSPCount = totalChemicalViewModel.GNSPCount;
                        cfs.GWSPCount = totalChemicalViewModel.GWSPCount;
                        cfs.MSDSCount = totalChemicalViewModel.MSDSCount;
                        cfs.globalCount = totalChemicalViewModel.globalCount;
                        cfs.IsInDangerCatalog = totalChemicalViewModel.IsInDangerCatalog;
                        cfs.SeriesNumber = doc.Get("SeriesNumber");
                        cfs.SeriesName = doc.Get("SeriesName");
                        cfs.ReagentMallCount = totalChemicalViewModel.ReagentMallCount;
                        result.Add(cfs);
                        // Overwritten on each hit, so after the loop it holds the Id of the last
                        // result on the page.
                        lastId = cfs.Id;
                    }
                }
                finally
                {
                    // The searcher's reader is disposed before the directory because it reads from that
                    // directory.
                    searcher.IndexReader.Dispose();
                    indexDir.Dispose();
                }
            }
            // Set on both paths, including when the IP check failed, so the view always gets the
            // keyword and pager.
            ViewBag.Keyword = keyword;
            ViewBag.PagerSetting = pageSetting;

            // The view name gets a language suffix; language "ja-jp" selects "Index.JA-JP", and
            // any other language keeps plain "Index".
            var viewURL = "Index";
            //搜索列表页-英文
            if (Regex.IsMatch(language, @"^en-us$", RegexOptions.IgnoreCase))
            {
                viewURL += ".EN-US";
            }
            else if (Regex.IsMatch(language, @"^ja-jp$", RegexOptions.IgnoreCase))
            {
                viewURL += ".JA-JP";
            }
            else if (Regex.IsMatch(language, @"^de-de$", RegexOptions.IgnoreCase))
            {
                viewURL += ".DE-DE";
            }
            //ajax异步请求加载
            else
            {
                // Only the default-language path answers AJAX calls, with JSON holding the
                // keyword, the result list and the pager; the en, ja and de paths always render
                // their views.
                if (Request.IsAjaxRequest())
                {
                    return Content(JsonConvert.SerializeObject(new
                    {
                        keyword = keyword,
                        datas = result,
                        pageInfo = pageSetting,
                    }));
                }
            }
            // Renders the chosen view with the result list as its model, which is empty when the
            // IP check failed.
            return View(viewURL, result);
        }

        /// <summary>
        /// 记录搜索关键词搜索结果
        /// </summary>
        /// <param name="KeyValue">搜索关键词</param>
        /// <param name="RntCount">搜索结果集合量</param>
        public void GetSearchKeyValue(string IP, string KeyValue, long RntCount, string SearchSource = "MProuctListCN")
        {
            // Each call writes one record with LogType "0" and module "SearchKeyValue". The count
            // is stored as text through Utils.Utils.GetString. PageUrl holds the caller's source
            // tag, such as "MSearchEN" from Index or "MDirectSalesProductList".
            LogInfo logInfo = new LogInfo();
            logInfo.IP = IP;
            logInfo.LogType = "0";
            logInfo.UserName = "";
            logInfo.Module = "SearchKeyValue";
            logInfo.SearchValue = KeyValue;
            logInfo.SearchCount = Utils.Utils.GetString(RntCount);
            logInfo.PageUrl = SearchSource;
            MLog.AddLog(logInfo);
        }

        #region 产品列表页
        /// <summary>
        /// Product list by CB number or keyword, 10 per page. POST returns JSON and GET renders the
        /// view. A keyword that maps to several CB numbers redirects to Search.aspx.
        /// </summary>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult ProductList(string cbn, string kwd, int page = 1)
        {
            // Both parameters are checked for whitespace only, so "  " counts as missing and
            // redirects to the product index page.
            if (string.IsNullOrWhiteSpace(cbn) && string.IsNullOrWhiteSpace(kwd))
            {
                return Redirect("/ProductIndex.aspx");
            }
            // Any page below 1 is clamped to 1 before the pager is built.
            if (page < 1) { page = 1; }
            int pageSize = 10;

            PagerSetting pager = new PagerSetting(page, pageSize);
            string CBNumber = cbn;
            string KeyWord = kwd;
            // When the IP check fails, the else branch renders an empty ProductSearchResultView
            // and sets the same ViewBag keys as the success path, with neutral defaults, so the
            // view finds every key it reads.
            if (_chemicalService.VerifyIP(GetClientIP.WebClientIP))
            {
                List<Condition> conditaions = new List<Condition>();
                // cbn, kwd and page are passed as excluded keys so they are never read as filter
                // conditions; the returned "key=value" strings are used only for the visit log.
                List<string> searchCond = getConditions(conditaions, Request.HttpMethod.ToLower() == "post", new List<string> { "cbn", "kwd", "page" });

                ProductSearchResultView productView = null;
                string Title = "";
                DataTable Properties = null;
                bool existsParameter = true;
                DataTable SafetyInformation = null;
                DataTable DirectSalesSupply = null;
                int ReagentSupplyCount = 0;
                DataTable PurchaseHelp = null;

                // Only GET needs the direct-sales rows, so on POST both direct-sales lookups are
                // skipped and the JSON sends ReagentSupplyCount as 0.
                bool returnDirectSalesSupply = true;
                if (Request.HttpMethod.ToLower() == "post")
                {
                    returnDirectSalesSupply = false;
                }
                // SearchProduct fills all the ref outputs; only its return value decides whether
                // this action redirects.
                bool result = SearchProduct(pager, CBNumber, KeyWord, conditaions,
                 ref productView, ref Properties, ref SafetyInformation, ref existsParameter, ref Title, ref DirectSalesSupply, ref ReagentSupplyCount, ref PurchaseHelp, returnDirectSalesSupply);
                // True means the keyword resolved to more than one CB number, so the request is
                // sent to the keyword search page.
                if (result)
                {
                    return Redirect("/Search.aspx?keyword=" + kwd);
                }
                // A missing view is replaced with an empty one, so TotalProduct and the JSON or
                // view model are never null below.
                if (productView == null) { productView = new ProductSearchResultView(); }
                // Records the visit with the CB number, or the keyword when there is no CB number,
                // plus the page and the joined conditions; for example "st=1|2,a=x" for two
                // filters.
                SaveNewCustVisitInfo(Request.UserHostAddress, User.Identity.Name, "/ProductList.aspx", string.IsNullOrEmpty(CBNumber) ? KeyWord : CBNumber, page.ToString(), searchCond.Count == 0 ? "" : string.Join(",", searchCond));
                pager.SetPages(productView.TotalProduct);
                // Logged only on the first page, with the total product count, under the
                // "MProuctListCN" source tag.
                if (page <= 1)
                {
                    GetSearchKeyValue(Request.UserHostAddress, string.IsNullOrEmpty(CBNumber) ? KeyWord : CBNumber, productView.TotalProduct, "MProuctListCN");
                }
                // The JSON reply leaves out Properties, SafetyInformation and DirectSalesSupply,
                // which only the rendered view uses.
                if (Request.HttpMethod.ToLower() == "post")
                {
                    return Content(JsonConvert.SerializeObject(new
                    {
                        pm = productView,
                        pager = pager,
                        Title = Title,
                        KeyWord = KeyWord,
                        existsParameter = existsParameter,
                        ReagentSupplyCount = ReagentSupplyCount,
                        PurchaseHelp = PurchaseHelp,
                        cbn = CBNumber,
                    }));
                }
                else
                {
                    // Starts as an empty table, so ViewBag.ReagentProductStatistics is never null
                    // even when no standard product was found.
                    DataTable ds = new DataTable();
                    // The danger check, the reagent statistics and the BookScore log all need a
                    // resolved standard product, so a plain keyword list skips them.
                    if (productView.StandardProduct != null)
                    {
                        DirectSalesProductSearch directSalesSearch = new DirectSalesProductSearch();
                        ViewBag.isInDangerProductCatagory = directSalesSearch.CheckDangerProductIsHave(productView.StandardProduct.CbNumber);
                        //取得试剂商品统计
                        ds = directSalesSearch.GetReagentProductStatistics(productView.StandardProduct.CbNumber);

                        //搜索结果展现.
                        LogInfo LogsModel = new LogInfo();
                        LogsModel.Module = "BookScore";
                        LogsModel.LogType = "4";
                        LogsModel.TwoModule = "CN";
                        LogsModel.PageUrl = @"MProductlist";
                        LogsModel.ThreeModule = @"SearchKeyValue";
                        LogsModel.CBNumber = productView.StandardProduct.CbNumber;
                        LogsModel.IP = Request.UserHostAddress;
                        LogsModel.SearchValue = string.IsNullOrEmpty(CBNumber) ? KeyWord : CBNumber;
                        MLog.AddLog(LogsModel);
                    }
                    ViewBag.UserName = UserName;
                    ViewBag.Pager = pager;
                    ViewBag.Title = Title;
                    ViewBag.KeyWord = KeyWord;
                    ViewBag.cbn = CBNumber;
                    ViewBag.existsParameter = existsParameter;
                    ViewBag.DirectSalesSupply = DirectSalesSupply;
                    ViewBag.ReagentSupplyCount = ReagentSupplyCount;
                    ViewBag.PurchaseHelp = PurchaseHelp;
                    ViewBag.ReagentProductStatistics = ds;
                    ViewBag.Properties = Properties;
                    ViewBag.SafetyInformation = SafetyInformation;
                    return View(productView);
                }
            }
            else
            {
                // Same ViewBag keys as the success path, each set to an empty or default value.
                ViewBag.UserName = UserName;
                ViewBag.Pager = pager;
                ViewBag.Title = "";
                ViewBag.KeyWord = KeyWord;
                ViewBag.cbn = CBNumber;
                ViewBag.existsParameter = true;
                ViewBag.DirectSalesSupply = null;
                ViewBag.ReagentSupplyCount = 0;
                ViewBag.PurchaseHelp = null;
                ViewBag.ReagentProductStatistics = new DataTable();
                ViewBag.Properties = null;
                ViewBag.SafetyInformation = null;
                ProductSearchResultView productView = new ProductSearchResultView();
                return View(productView);
            }
        }
        /// <summary>
        /// Resolves the search into productView and fills the other ref outputs. A valid CB number
        /// uses the SQL search directly. A keyword is first looked up as CB numbers: several
        /// matches return true, one match uses the SQL search, none falls back to the Lucene
        /// search. Found products are then filled with supplier data and their filter items sorted.
        /// </summary>
        private bool SearchProduct(PagerSetting pager, string cbnumber, string keyWord, List<Condition> conditaions,
                      ref ProductSearchResultView productView, ref DataTable Properties, ref DataTable SafetyInformation, ref bool existsParameter, ref string Title,
                      ref DataTable DirectSalesSupply, ref int ReagentSupplyCount, ref DataTable PurchaseHelp, bool returnDirectSalesSupply = false)
        {
            // Set to true only when the keyword maps to more than one CB number; every other case
            // returns false.
            bool result = false;
            // Matching ignores case, so "cb1234" counts as a CB number, while "CB12a" does not and
            // is handled as a keyword.
            if (!string.IsNullOrEmpty(cbnumber) && Regex.IsMatch(cbnumber, "^CB[0-9]+$", RegexOptions.IgnoreCase))
            {
                ProductSearch pdsh = new ProductSearch();
                // With no filter conditions the plain SQL search runs; otherwise
                // SencondSearchFromSql applies the parsed conditions.
                if (conditaions.Count == 0)
                { productView = pdsh.SearchFromSql(cbnumber, pager.Page, pager.PageSize); }
                else
                { productView = pdsh.SencondSearchFromSql(cbnumber, conditaions, pager.Page, pager.PageSize); }
                // The title joins the standard product's Chinese and English names, or is the bare
                // CB number when no standard product came back.
                if (productView != null && productView.StandardProduct != null)
                {
                    Title = productView.StandardProduct.ChineseName + productView.StandardProduct.EnglishName;
                }
                else
                {
                    Title = cbnumber;
                }
                // False on POST, so JSON callers skip the two direct-sales lookups.
                if (returnDirectSalesSupply)
                {
                    DirectSalesSupply = GetDirectSalesSupply(cbnumber);
                    ReagentSupplyCount = GetReagentSupplyCount(cbnumber);
                }
                // Properties and safety data are loaded even when the SQL search returned no view.
                GetProductPropertyByCBNumber(cbnumber, ref Properties, ref SafetyInformation);
            }
            else
            {
                ProductSearch ps = new ProductSearch();
                /*关键词*/
                if (!string.IsNullOrEmpty(keyWord))
                {
                    // When the helper says the keyword goes straight to Lucene, the CB lookup is
                    // skipped; otherwise the branch count of CB matches decides the path.
                    bool searchKeyWordsIsLucene = ps.GetSearchKeyWordsIsLucene(keyWord);
                    if (!searchKeyWordsIsLucene)
                    {
                        // The keyword is HTML-encoded before the CB number lookup, so the lookup
                        // sees entities such as "&amp;" and not the raw characters.
                        string[] cbns = ps.SearchCbNumberByKeyword(HttpUtility.HtmlEncode(keyWord));
                        // Several CB numbers leave productView untouched and set result, so the
                        // caller redirects instead of choosing one.
                        if (cbns.Length > 1)
                        {
                            result = true;
                        }
                        else if (cbns.Length == 1)
                        {
                            // A single CB match is searched like a CB number, with or without
                            // conditions.
                            if (conditaions.Count == 0)
                            { productView = ps.SearchFromSql(cbns[0], pager.Page, pager.PageSize); }
                            else
                            { productView = ps.SencondSearchFromSql(cbns[0], conditaions, pager.Page, pager.PageSize); }
                            if (productView != null && productView.StandardProduct != null)
                            {
                                if (productView.StandardProduct != null)
                                {
                                    Title = productView.StandardProduct.ChineseName + productView.StandardProduct.EnglishName;

                                }

                            }
                            else
                            {
                                // The title is HTML-encoded whenever it comes from the raw
                                // keyword, in every branch.
                                Title = HttpUtility.HtmlEncode(keyWord);
                            }
                        }
                        else
                        {
                            // No CB match falls back to the Lucene search, also with the
                            // HTML-encoded keyword.
                            if (conditaions.Count == 0) { productView = ps.SearchFromLucenc(HttpUtility.HtmlEncode(keyWord), pager.Page, pager.PageSize); }
                            else
                            { productView = ps.SencondSearchFromLucenc(HttpUtility.HtmlEncode(keyWord), conditaions, pager.Page, pager.PageSize); }
                            Title = HttpUtility.HtmlEncode(keyWord);
                        }
                        // Only reached with zero or one match when the result is not a redirect,
                        // so cbns[0] is the single resolved CB number.
                        if (cbns.Length != 0 && returnDirectSalesSupply)
                        {
                            DirectSalesSupply = GetDirectSalesSupply(cbns[0]);
                            ReagentSupplyCount = GetReagentSupplyCount(cbns[0]);
                        }

                        // Properties load for a single CB match whether or not SQL returned a
                        // standard product; with zero matches they stay null.
                        if (cbns.Length != 0)
                        {
                            GetProductPropertyByCBNumber(cbns[0], ref Properties, ref SafetyInformation);
                        }

                    }
                    else
                    {
                        // Lucene path chosen by GetSearchKeyWordsIsLucene; no CB numbers are
                        // resolved, so properties and direct-sales data stay unset.
                        if (conditaions.Count == 0) { productView = ps.SearchFromLucenc(HttpUtility.HtmlEncode(keyWord), pager.Page, pager.PageSize); }
                        else
                        { productView = ps.SencondSearchFromLucenc(HttpUtility.HtmlEncode(keyWord), conditaions, pager.Page, pager.PageSize); }
                        Title = HttpUtility.HtmlEncode(keyWord);
                    }

                }
                else
                {
                    // No CB number and no keyword: existsParameter tells the view that no search
                    // ran, and a fixed title is used.
                    existsParameter = false;
                    Title = "产品查询";
                }

            }
            // Only non-empty results are filled in and sorted; a null view or a zero TotalProduct
            // returns as is.
            if (productView != null && productView.TotalProduct > 0)
            {
                ProductSearch p = new ProductSearch();
                int productCount = productView.Products.Count;
                if (productCount > 0)
                {
                    // Product IDs are joined with "|" for a single batch query; IDs 5 and 9 give
                    // "5|9".
                    int[] pid = new int[productCount];
                    for (int j = 0; j < productCount; j++)
                    {
                        pid[j] = productView.Products[j].Id;
                    }
                    var productsWithSuppliers = p.GetProductsAndSuppliersById(string.Join("|", pid));
                    // Each product is matched against the batch by Id with a linear scan. Only the
                    // first matching record is copied, then the break ends the scan. Products with
                    // no matching record keep the values they came with.
                    for (int i = 0; i < productCount; i++)
                    {
                        var view = productView.Products[i];
                        var nRecords = productsWithSuppliers.Count;
                        for (int j = 0; j < nRecords; j++)
                        {
                            ProductView s = productsWithSuppliers[j];
                            if (s.Id == view.Id)
                            {
                                view.ChemBookProductOfSourceType = s.ChemBookProductOfSourceType;
                                view.SupplyNumber = s.SupplyNumber;
                                view.EffectiveDate = s.EffectiveDate;
                                view.Name = s.Name;
                                view.PicPath = s.PicPath;
                                view.Brand = s.Brand;
                                view.CBNumber = s.CBNumber;
                                view.CBSID = s.CBSID;
                                view.GMPId = s.GMPId;
                                // With a standard product the text fields are copied unchanged;
                                // otherwise they are passed through PanGuExtend.HighLight with the
                                // keyword and a color_red span.
                                if (productView.StandardProduct != null)
                                {
                                    view.ChinsesName = s.ChinsesName;
                                    view.Content = s.Content;
                                    view.EnglishName = s.EnglishName;
                                    view.Title = s.Title;
                                    view.Cas = s.Cas;
                                }
                                else
                                {
                                    // ChinsesName falls back in order: Chinese name, then title,
                                    // then English name. If all three are empty, the value from
                                    // the first search is kept.
                                    if (!string.IsNullOrEmpty(s.ChinsesName))
                                    {
                                        view.ChinsesName = PanGuExtend.HighLight(s.ChinsesName,
                                            keyWord, "<span class=\"color_red\">", "</span>");
                                    }
                                    else if (!string.IsNullOrEmpty(s.Title))
                                    {
                                        view.ChinsesName = PanGuExtend.HighLight(s.Title,
                                            keyWord, "<span class=\"color_red\">", "</span>");
                                    }
                                    else if (!string.IsNullOrEmpty(s.EnglishName))
                                    {
                                        view.ChinsesName = PanGuExtend.HighLight(s.EnglishName,
                                            keyWord, "<span class=\"color_red\">", "</span>");
                                    }
                                    view.Content = PanGuExtend.HighLight(s.Content,
                                            keyWord, "<span class=\"color_red\">", "</span>");
                                    view.EnglishName = PanGuExtend.HighLight(s.EnglishName,
                                            keyWord, "<span class=\"color_red\">", "</span>");
                                    view.Title = PanGuExtend.HighLight(s.Title,
                                            keyWord, "<span class=\"color_red\">", "</span>");
                                    view.Cas = PanGuExtend.HighLight(s.Cas,
                                            keyWord, "<span class=\"color_red\">", "</span>");
                                }
                                // These fields are copied unchanged on both branches.
                                view.GlodProduct = s.GlodProduct;
                                view.IsGMP = s.IsGMP;
                                view.IsGold = s.IsGold;
                                view.IsShowProductDetail = s.IsShowProductDetail;
                                view.IsShowProductImg = s.IsShowProductImg;
                                view.PackAges = s.PackAges;
                                view.ProductId = s.ProductId;
                                view.ProductImg = s.ProductImg;
                                view.RedirectUrl = s.RedirectUrl;
                                view.SpotGoods = s.SpotGoods;
                                view.StockDate = s.StockDate;
                                view.Stocks = s.Stocks;
                                view.Supplier = s.Supplier;
                                view.TopProduct = s.TopProduct;
                                view.Update = s.Update;

                                view.Preferred = s.Preferred;
                                view.IsGoodProduct = s.IsGoodProduct;
                                view.BrandPromotion = s.BrandPromotion;
                                view.ProductThroughTrain = s.ProductThroughTrain;
                                view.EsOfflineDateOfSpotThroughTrain = s.EsOfflineDateOfSpotThroughTrain;
                                view.EsOfflineDateOfLargeProductGoods = s.EsOfflineDateOfLargeProductGoods;
                                view.SpotThroughTrainDays = s.SpotThroughTrainDays;
                                view.IsCurrentStock = s.IsCurrentStock;
                                view.StockReadType = s.StockReadType;
                                view.LargeGoods = s.LargeGoods;
                                view.LargeDays = s.LargeDays;
                                break;
                            }
                        }
                    }
                }
                // Items in every condition are sorted in place: the package condition with
                // PackAgeComparer, the others with the default comparer.
                if (productView != null && productView.Conditions != null && productView.Conditions.Count > 0)
                {
                    foreach (var condition in productView.Conditions)
                    {
                        if ("包装".Equals(condition.Name))
                        {
                            // The cast requires Items to actually be a List<ConditionItem>; any
                            // other collection type would throw InvalidCastException here.
                            List<ConditionItem> packageItems =
                                (List<ConditionItem>)condition.Items;
                            packageItems.Sort(new PackAgeComparer());
                        }
                        else
                        {
                            List<ConditionItem> items =
                                (List<ConditionItem>)condition.Items;
                            // The parameterless Sort needs ConditionItem to be comparable; if it
                            // is not, List.Sort throws InvalidOperationException.
                            items.Sort();
                        }
                    }
                }
                // Purchase-help prices need a resolved standard product and are looked up for the
                // current user and client IP.
                if (productView.StandardProduct != null)
                {
                    PurchaseHelp = p.GetPurchaseHelperStrictProductPrice(productView.StandardProduct.CbNumber, User.Identity.Name, Request.UserHostAddress);
                }
            }
            // Callers redirect on true, and otherwise use the ref outputs.
            return result;
        }

        /// <summary>
        /// Turns whitelisted request keys into Condition objects appended to conditaions and
        /// returns their "key=value" strings. Keys in noexits or outside the whitelist are ignored.
        /// POST reads Request.Form and GET reads Request.QueryString.
        /// </summary>
        private List<string> getConditions(List<Condition> conditaions, bool post, List<string> noexits)
        {
            // The whitelist of filter keys accepted by the product list actions; "pt" is accepted
            // here but not in getDirectConditions.
            List<string> Keys = new List<string> { "st", "sp", "ec", "hp", "hg", "lg", "dg", "sp", "sd", "s", "a", "b", "c", "d", "pt" };
            List<string> con = new List<string>();
            if (post)
            {
                //排除默认参数
                foreach (var key in Request.Form.AllKeys)
                {
                    // A key must be both whitelisted and not excluded; the request's own key order
                    // is kept in con and conditaions.
                    if (!noexits.Contains(key) && Keys.Contains(key))
                    {
                        // The raw value goes into the returned string before it is split, so the
                        // visit log records exactly what the client sent.
                        con.Add(key + "=" + Request.Form[key]);
                        // Values are split on "|", one ConditionItem each; "a=1|2" becomes
                        // condition "a" with items "1" and "2", and an empty value gives one empty
                        // item.
                        string[] values = Request.Form[key].Split('|');
                        Condition item = new Condition(key, null, new List<ConditionItem>());
                        foreach (string s in values)
                        {
                            item.Items.Add(new ConditionItem(s, null));
                        }
                        conditaions.Add(item);
                    }
                }
            }
            else
            {
                // Same rules as the POST branch, applied to the query string.
                foreach (var key in Request.QueryString.AllKeys)
                {
                    if (!noexits.Contains(key) && Keys.Contains(key))
                    {
                        con.Add(key + "=" + Request.QueryString[key]);
                        string[] values = Request.QueryString[key].Split('|');
                        Condition item = new Condition(key, null, new List<ConditionItem>());
                        foreach (string s in values)
                        {
                            item.Items.Add(new ConditionItem(s, null));
                        }
                        conditaions.Add(item);
                    }
                }
            }

            // Returns only the accepted keys; an empty list makes callers log "" as the
            // conditions.
            return con;
        }

        /// <summary>
        /// 网站访问记录统计
        /// </summary>
        /// <param name="PageInfo">当前页面名称</param>
        /// <param name="KeyValue1">关键字1|搜索词</param>
        /// <param name="KeyValue2">关键字2|分页数</param>
        /// <param name="KeyValue3">关键字3|参数集合</param>
        public void SaveNewCustVisitInfo(string IP, string UserName, string PageInfo, string KeyValue1, string KeyValue2, string KeyValue3)
        {
            // Null key values become "", so the log record never holds null in these three fields.
            KeyValue1 = KeyValue1 == null ? "" : KeyValue1;
            KeyValue2 = KeyValue2 == null ? "" : KeyValue2;
            KeyValue3 = KeyValue3 == null ? "" : KeyValue3;
            LogInfo LogsModel = new LogInfo();
            LogsModel.IP = IP;
            // Fixed module name and LogType "0" for every visit record; UserName is passed in as
            // given, so callers choose between the identity name and a cookie value.
            LogsModel.Module = "M手机站";
            LogsModel.LogType = "0";
            LogsModel.UserName = UserName;
            LogsModel.PageUrl = PageInfo;
            LogsModel.KeyValue1 = KeyValue1;
            LogsModel.KeyValue2 = KeyValue2;
            LogsModel.KeyValue3 = KeyValue3;
            MLog.AddLog(LogsModel);
        }

        /// <summary>
        /// 根据CBNumber获取产品属性
        /// </summary>
        private void GetProductPropertyByCBNumber(string cbnumber, ref DataTable Properties, ref DataTable SafetyInformation)
        {
            // Runs two lookups for the same CB number, type "B" into Properties and type "C" into
            // SafetyInformation, and keeps the first table of each; each returned DataSet must
            // hold at least one table.
            ProductSearch ps = new ProductSearch();
            Properties = ps.GetProductPropertyByCBNumber(cbnumber, "B").Tables[0];
            SafetyInformation = ps.GetProductPropertyByCBNumber(cbnumber, "C").Tables[0];
        }
        private void GetProductPropertyByCBNumberEN(string cbnumber, ref DataTable Properties, ref DataTable SafetyInformation)
        {
            // Same two lookups through the English helper built with "en".
            ProductSearchEN ps = new ProductSearchEN("en");
            Properties = ps.GetProductPropertyByCBNumber(cbnumber, "B").Tables[0];
            SafetyInformation = ps.GetProductPropertyByCBNumber(cbnumber, "C").Tables[0];
        }
        /// <summary>
        /// 取得试剂供应商数量
        /// </summary>
        public int GetReagentSupplyCount(string cbnumber)
        {
            // Delegates to DirectSalesProductSearch; called only from SearchProduct on GET
            // requests.
            DirectSalesProductSearch ps = new DirectSalesProductSearch();
            return ps.GetReagentSupplyCount(cbnumber);
        }
        /// <summary>
        /// 取得直销商品采购
        /// </summary>
        private DataTable GetDirectSalesSupply(string cbnumber)
        {
            // Loads the direct-sales rows for a CB number and adds a Class column from the
            // supplier levels. It replaces each Code with its encrypted form and returns the rows
            // sorted; it returns null when no table came back.
            DirectSalesProductSearch ps = new DirectSalesProductSearch();
            DataSet st = ps.GetDirectSalesSupply(cbnumber);

            Infrastructure.Utility.DesEncrypt des = new Infrastructure.Utility.DesEncrypt();

            // A null DataSet or one with no tables returns null; callers pass that straight to
            // ViewBag.
            if (st != null && st.Tables.Count > 0)
            {
                DataTable dt = st.Tables[0];
                List<string> codes = new List<string>();
                foreach (DataRow row in dt.Rows)
                {
                    // Every row's Code is gathered so all supplier levels come back in one
                    // comma-joined query.
                    codes.Add(row["Code"].ToString());
                }
                //添加供应商级别
                DataTable levels = ps.GetSupplierClass(string.Join(",", codes)).Tables[0];
                // Adding the Class column assumes the table does not already have one;
                // DataColumnCollection.Add throws on a duplicate name.
                dt.Columns.Add("Class", typeof(int));
                foreach (DataRow row in dt.Rows)
                {
                    // Single quotes are doubled so the code stays a literal in the
                    // DataTable.Select filter; code O'Neil becomes User_Name='O''Neil'.
                    DataRow[] sup = levels.Select("User_Name='" + row["Code"].ToString().Replace("'", "''") + "'");
                    if (!(sup == null || sup.Length == 0))
                    {
                        // The level is rounded with Math.Round's default to-even rule, so "2.6"
                        // becomes 3, "2.5" becomes 2 and "3.5" becomes 4. An empty level, or no
                        // matching supplier, gives 0.
                        row["Class"] = string.IsNullOrEmpty(sup[0]["Class"].ToString()) ? 0 : int.Parse(Math.Round(double.Parse(sup[0]["Class"].ToString()), 0).ToString());
                    }
                    else
                    {
                        row["Class"] = 0;
                    }
                    // The code is encrypted only after the level lookup, because the Select above
                    // needs the plain code.
                    row["Code"] = des.Encrypt(row["Code"].ToString(), "CHANGEME");

                }

                // Sorted by OrderValue, then Class, then InputTime, all descending, so the
                // supplier level added above breaks ties in OrderValue.
                dt.DefaultView.Sort = "OrderValue desc,Class desc,InputTime desc";
                // ToTable copies the rows in view order, so the returned table itself is sorted,
                // not just its default view.
                dt = dt.DefaultView.ToTable();
                return dt;
            }
            else
            {
                // Callers treat null as no direct-sales supply.
                return null;
            }

        }

        /// <summary>
        /// 取得商品价格区间
        /// </summary>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult PriceOfGoodProduct(string cbnumber)
        {
            // Anonymous callers get code -1 and no prices; signed-in users get code 0 with the
            // price list in resultStr.
            if (string.IsNullOrEmpty(UserName))
            {
                return Content(JsonConvert.SerializeObject(
                    new { code = -1, message = "未登录" }));
            }
            DirectSalesProductSearch ps = new DirectSalesProductSearch();

            // The CB number is passed through as received, with no format check.
            IList<MultipeGradeOfGoodProduct> lst = ps.PriceOfGoodProduct(cbnumber);
            //商品价格区间
            return Content(JsonConvert.SerializeObject(new
            {
                code = 0,
                message = "",
                resultStr = lst
            }));


        }

        #endregion 产品列表页

        #region
        /// <summary>
        /// 直销产品导购结果页
        /// </summary>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult DirectSalesProductGuide()
        {
            // Renders the guide view with no model or ViewBag data.
            return View();

        }

        /// <summary>
        /// 过滤条件 //直销商品结果列表
        /// </summary>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult DirectSalesProductList(string cbn, string kwd, int page = 1)
        {
            // Unlike ProductList, a failed IP check here redirects to the keyword search page
            // instead of rendering an empty list.
            if (_chemicalService.VerifyIP(GetClientIP.WebClientIP))
            {
                // Both parameters are checked for whitespace only; a request with neither
                // redirects to the product index.
                if (string.IsNullOrWhiteSpace(cbn) && string.IsNullOrWhiteSpace(kwd))
                {
                    return Redirect("/ProductIndex.aspx");
                }
                DirectSalesProductSearch ps = new DirectSalesProductSearch();
                string cid = ps.TotalContractMerchant().ToString().PadLeft(5, '0');
                if (page < 1) { page = 1; }
                // Direct-sales lists show 8 products per page, not 10.
                int pageSize = 8;

                PagerSetting pager = new PagerSetting(page, pageSize);
                string CBNumber = cbn;
                string KeyWord = kwd;
                List<Condition> conditaions = new List<Condition>();
                // sp and sd are excluded here so getDirectConditions treats them as sort settings,
                // not filters, even though sp is also in its filter whitelist.
                List<string> No_exist_parameter = new List<string>() { "cbn", "kwd", "cid", "page", "sp", "sd" };


                // The cid query value, or "" when it is absent, is passed on as the cbsid argument
                // of the direct-sales searches.
                string productCbn = Request.QueryString["cid"] == null ? "" : Request.QueryString["cid"];

                string Title = "";
                string SortName = "";
                bool SortDesc = false;
                bool existsParameter = true;
                DataTable Properties = null;
                DataTable SafetyInformation = null;
                int DomesticSupplierCount = 0;

                // Also sets SortName and SortDesc from the sp or sd parameter, if one is present.
                List<string> searchCond = getDirectConditions(conditaions, Request.HttpMethod.ToLower() == "post", No_exist_parameter, ref SortName, ref SortDesc);

                ProductSearchResultView productView = null;
                // Returns true when the keyword maps to several CB numbers or to none, and both
                // cases redirect.
                bool result = SearchDirectProduct(pager, KeyWord, ps, CBNumber, conditaions,
                 SortName, SortDesc, searchCond, productCbn, ref Title, ref Properties, ref SafetyInformation, ref productView, ref existsParameter, out DomesticSupplierCount);
                if (result)
                {
                    return Redirect("/Search.aspx?keyword=" + kwd);
                }
                // A missing view becomes an empty one, so TotalProduct below is 0 and no coupons
                // are loaded.
                if (productView == null) { productView = new ProductSearchResultView(); }
                // This visit record takes the user name from the userName cookie, or "", not from
                // the request identity.
                SaveNewCustVisitInfo(Request.UserHostAddress, Request.Cookies["userName"] == null ? "" : Request.Cookies["userName"].Value, "DirectSalesProductList.aspx", string.IsNullOrEmpty(CBNumber) ? KeyWord : CBNumber, page.ToString(), searchCond.Count == 0 ? "" : string.Join(",", searchCond));
                pager.SetPages(productView.TotalProduct);
                if (page <= 1)
                {
                    GetSearchKeyValue(Request.UserHostAddress, string.IsNullOrEmpty(CBNumber) ? KeyWord : CBNumber, productView.TotalProduct, "MDirectSalesProductList");
                }

                // All three coupon lists stay null unless the search returned products.
                IList<MarketingCouponViewModel> CouponList = null;
                List<NoUseCoupon> NoUseCouponBrandIdList = null;
                List<NoUseCoupon> NoUseCouponPackageIdList = null;
                if (productView != null &&
                 productView.TotalProduct > 0)
                {
                    CouponList = _marketingCouponService.GetMarketingCoupons(UserName);
                    NoUseCouponBrandIdList = _marketingCouponService.GetNoUseCouponBrandId(UserName);
                    NoUseCouponPackageIdList = _marketingCouponService.GetNoUseCouponBrandProductPackageId();

                }
                // POST answers with JSON; the coupon lists are reduced to a per-product flag map
                // and a yes/no for CouponList.
                if (Request.HttpMethod.ToLower() == "post")
                {
                    Dictionary<string, bool> CouponData = new Dictionary<string, bool>();
                    // All is used only to visit every product, and the lambda always returns true.
                    // The code assumes the coupon lists were loaded, which happens only when
                    // TotalProduct is above 0.
                    productView.Products.All(o =>
                    {
                        // A product counts as coupon-restricted if its brand ID matches a brand
                        // entry, or its package ID matches a package entry.
                        var brandCoupon = NoUseCouponBrandIdList.Find(p => p.BrandId.ToString() == o.Brand.Id);
                        var packageCoupon = NoUseCouponPackageIdList.Find(p => p.BrandProductPackageId == o.BrandProductPackageID);
                        if (brandCoupon == null
                            && packageCoupon == null)
                        {
                            // Keyed by brand ID followed by package ID, so brand "12" with package
                            // 3 gives "123". The value is true when neither list restricts the
                            // product. Dictionary.Add throws if two products produce the same key.
                            CouponData.Add(o.Brand.Id + o.BrandProductPackageID.ToString(), true);
                        }
                        else
                        {
                            CouponData.Add(o.Brand.Id + o.BrandProductPackageID.ToString(), false);
                        }

                        return true;
                    });
                    // CouponList is sent only as true or false (whether the user has any coupons),
                    // not as the list itself.
                    return Content(JsonConvert.SerializeObject(new
                    {
                        Title = Title,
                        productView = productView,
                        Pager = pager,
                        existsParameter = existsParameter,
                        cbn = CBNumber,
                        KeyWord = KeyWord,
                        UserName = UserName,
                        SortName = SortName,
                        SortDesc = SortDesc,
                        CouponList = CouponList != null && CouponList.Count > 0,
                        CouponData = CouponData,
                    }));

                }
                else
                {
                    DirectSalesProductSearch directSalesSearch = new DirectSalesProductSearch();
                    // The rendered view gets the full coupon lists, sort settings and domestic
                    // supplier count instead of the flag map.
                    ViewBag.Title = Title;
                    ViewBag.UserName = UserName;
                    ViewBag.Pager = pager;
                    ViewBag.cbn = CBNumber;
                    ViewBag.KeyWord = KeyWord;
                    ViewBag.existsParameter = existsParameter;
                    ViewBag.Properties = Properties;
                    ViewBag.SafetyInformation = SafetyInformation;
                    ViewBag.SortName = SortName;
                    ViewBag.SortDesc = SortDesc;
                    ViewBag.CouponList = CouponList;
                    ViewBag.NoUseCouponBrandIdList = NoUseCouponBrandIdList;
                    ViewBag.NoUseCouponPackageIdList = NoUseCouponPackageIdList;
                    ViewBag.DomesticSupplierCount = DomesticSupplierCount;

                    return View(productView);
                }




            }
            else
            {
                // Failed IP check: redirects with the raw kwd value.
                return Redirect("/Search.aspx?keyword=" + kwd);
            }

        }

        /// <summary>
        /// Direct-sales version of SearchProduct. It passes cbsid, the sort settings, the user name
        /// and instockType 0 to each search. It sets DomesticSupplierCount for a resolved CB
        /// number. It has no Lucene fallback, so a keyword with no CB match returns true as well.
        /// </summary>
        private bool SearchDirectProduct(PagerSetting pager, string keyWord, DirectSalesProductSearch productSearchs, string cbnumber, List<Condition> conditaions,
                      string SortName, bool SortDesc, List<string> searchCond, string cbsid, ref string Title, ref DataTable Properties, ref DataTable SafetyInformation, ref ProductSearchResultView productView, ref bool existsParameter, out int DomesticSupplierCount)
        {
            bool result = false;
            // The out parameter must be set on every path, so it starts at 0 and changes only when
            // a CB number is resolved.
            DomesticSupplierCount = 0;
            // Same case-insensitive CB pattern as SearchProduct; anything else goes to the keyword
            // branch.
            if (!string.IsNullOrEmpty(cbnumber) && Regex.IsMatch(cbnumber, "^CB[0-9]+$", RegexOptions.IgnoreCase))
            {
                // Every direct-sales search here passes instockType 0; a non-empty condition list
                // switches to SencondSearchFromSql.
                if (conditaions.Count == 0)
                { productView = productSearchs.SearchFromSql(cbnumber, cbsid, SortName, SortDesc, UserName, pager.Page, pager.PageSize, instockType: 0); }
                else
                { productView = productSearchs.SencondSearchFromSql(cbnumber, cbsid, conditaions, SortName, SortDesc, UserName, pager.Page, pager.PageSize, instockType: 0); }

                if (productView != null && productView.StandardProduct != null)
                {
                    Title = productView.StandardProduct.ChineseName + productView.StandardProduct.EnglishName;
                }
                else
                {
                    Title = cbnumber;
                }
                // For a valid CB number, properties and the domestic supplier count load even when
                // the search returned no view.
                GetProductPropertyByCBNumber(cbnumber, ref Properties, ref SafetyInformation);

                DomesticSupplierCount = productSearchs.GetDomesticSupplierCount(cbnumber);

            }
            else
            {
                /*关键词*/
                if (!string.IsNullOrEmpty(keyWord))
                {
                    // The keyword is HTML-encoded before the CB number lookup, as in
                    // SearchProduct.
                    string[] cbns = productSearchs.SearchCbNumberByKeyword(HttpUtility.HtmlEncode(keyWord));
                    // Several CB matches leave productView null and return true.
                    if (cbns.Length > 1)
                    {
                        result = true;
                    }
                    else if (cbns.Length == 1)
                    {
                        // A single match is searched like a direct CB number.
                        if (conditaions.Count == 0)
                        { productView = productSearchs.SearchFromSql(cbns[0], cbsid, SortName, SortDesc, UserName, pager.Page, pager.PageSize, instockType: 0); }
                        else
                        { productView = productSearchs.SencondSearchFromSql(cbns[0], cbsid, conditaions, SortName, SortDesc, UserName, pager.Page, pager.PageSize, instockType: 0); }

                        if (productView != null && productView.StandardProduct != null)
                        {
                            if (productView.StandardProduct != null)
                            {
                                Title = productView.StandardProduct.ChineseName + productView.StandardProduct.EnglishName;

                            }

                        }
                        else
                        {
                            Title = HttpUtility.HtmlEncode(keyWord);
                        }
                    }
                    else
                    {
                        // No CB match also returns true, so the caller redirects to the keyword
                        // search page.
                        result = true;
                        Title = HttpUtility.HtmlEncode(keyWord);
                    }

                    // Only a single match gets past the redirect, and cbns[0] is that match.
                    if (cbns.Length != 0)
                    {
                        GetProductPropertyByCBNumber(cbns[0], ref Properties, ref SafetyInformation);
                        DomesticSupplierCount = productSearchs.GetDomesticSupplierCount(cbns[0]);
                    }


                }
                else
                {
                    // No CB number and no keyword: existsParameter false and a fixed title.
                    existsParameter = false;
                    Title = "产品查询";
                }

            }
            // Unlike SearchProduct, the direct-sales results get no supplier merge or
            // highlighting, only sorted filter items.
            if (productView != null && productView.TotalProduct > 0)
            {
                if (productView != null && productView.Conditions != null && productView.Conditions.Count > 0)
                {
                    foreach (var condition in productView.Conditions)
                    {
                        if ("包装".Equals(condition.Name))
                        {
                            List<ConditionItem> packageItems =
                                (List<ConditionItem>)condition.Items;
                            packageItems.Sort(new PackAgeComparer());
                        }
                        else
                        {
                            List<ConditionItem> items =
                                (List<ConditionItem>)condition.Items;
                            items.Sort();
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Like getConditions, but sp and sd keys (excluded through noexits) become sort settings
        /// instead of filters, written back through the ref parameters.
        /// </summary>
        private List<string> getDirectConditions(List<Condition> conditaions, bool post, List<string> noexits, ref string SortName, ref bool SortDesc)
        {
            // Filter whitelist for direct sales; it leaves out sd and pt, and sp is excluded by
            // the caller's noexits.
            List<string> Keys = new List<string> { "st", "sp", "ec", "hp", "hg", "lg", "dg", "s", "a", "b", "c", "d" };
            List<string> con = new List<string>();
            if (post)
            {
                //排除默认参数
                foreach (var key in Request.Form.AllKeys)
                {
                    // Whitelisted, non-excluded keys are split on "|" into a Condition, as in
                    // getConditions.
                    if (!noexits.Contains(key) && Keys.Contains(key))
                    {
                        con.Add(key + "=" + Request.Form[key]);
                        string[] values = Request.Form[key].Split('|');
                        Condition item = new Condition(key, null, new List<ConditionItem>());
                        foreach (string s in values)
                        {
                            item.Items.Add(new ConditionItem(s, null));
                        }
                        conditaions.Add(item);

                    }
                    else if (key.ToLower() == "sp" || key.ToLower() == "sd")
                    {
                        // If both sp and sd are present, the one later in the request wins, since
                        // each overwrites SortName and SortDesc.
                        SortName = key.ToLower();
                        // TryParse accepts only "true" or "false" (case ignored); any other value
                        // sets SortDesc to false.
                        bool.TryParse(Request.Form[key], out SortDesc);
                    }
                }
            }
            else
            {
                foreach (var key in Request.QueryString.AllKeys)
                {
                    if (!noexits.Contains(key) && Keys.Contains(key))
                    {
                        con.Add(key + "=" + Request.QueryString[key]);
                        string[] values = Request.QueryString[key].Split('|');
                        Condition item = new Condition(key, null, new List<ConditionItem>());
                        foreach (string s in values)
                        {
                            item.Items.Add(new ConditionItem(s, null));
                        }
                        conditaions.Add(item);
                    }
                    else if (key.ToLower() == "sp" || key.ToLower() == "sd")
                    {
                        // Same sort handling for query-string requests.
                        SortName = key.ToLower();
                        bool.TryParse(Request.QueryString[key], out SortDesc);
                    }
                }
            }

            return con;
        }
        /// <summary>
        /// 取得试剂商品统计
        /// </summary>
        public DataTable GetReagentProductStatistics(string cbnumber)
        {

            // Delegates to DirectSalesProductSearch; ProductList calls the helper directly, not
            // this method.
            DirectSalesProductSearch ps = new DirectSalesProductSearch();
            return ps.GetReagentProductStatistics(cbnumber);

        }
        #endregion

        #region 产品列表页-英文
        /// <summary>
        /// English product list. It has the same CB-number, keyword and condition flow as
        /// ProductList, but runs through SearchProductEN and has no direct-sales data. It redirects
        /// to the English search page when the keyword maps to several CB numbers.
        /// </summary>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult ProductList_EN(string cbn, string kwd, int page = 1)
        {
            // Built from the current path and query, as in Index.
            ViewBag.AmpHtmlHref = "https://amp.zenmetro.example" + Request.Url.PathAndQuery;
            // With neither parameter, it redirects to the English product index page.
            if (string.IsNullOrWhiteSpace(cbn) && string.IsNullOrWhiteSpace(kwd))
            {
                return Redirect("/ProductIndex_EN.aspx");
            }
            if (page < 1) { page = 1; }
            int pageSize = 10;

            PagerSetting pager = new PagerSetting(page, pageSize);
            string CBNumber = cbn;
            string KeyWord = kwd;
            // On a failed IP check, the else branch renders an empty model with the keyword as the
            // title.
            if (_chemicalService.VerifyIP(GetClientIP.WebClientIP))
            {
                List<Condition> conditaions = new List<Condition>();
                // The same excluded keys and whitelist as ProductList.
                List<string> searchCond = getConditions(conditaions, Request.HttpMethod.ToLower() == "post", new List<string> { "cbn", "kwd", "page" });

                ProductSearchResultView productView = null;
                string Title = "";
                DataTable Properties = null;
                bool existsParameter = true;
                DataTable SafetyInformation = null;


                DataTable PurchaseHelp = null;
                // Fills the outputs; unlike SearchProduct it has no direct-sales flag, so POST and
                // GET get the same data.
                bool result = SearchProductEN(pager, CBNumber, KeyWord, conditaions,
                ref productView, ref Properties, ref SafetyInformation, ref existsParameter, ref Title, ref PurchaseHelp);
                if (result)
                {
                    return Redirect("/Search_EN.aspx?keyword=" + kwd);
                }
                // The visit is recorded before the null check, so it is logged even when no view
                // came back.
                SaveNewCustVisitInfo(Request.UserHostAddress, User.Identity.Name, "/ProductList_EN.aspx", string.IsNullOrEmpty(CBNumber) ? KeyWord : CBNumber, page.ToString(), searchCond.Count == 0 ? "" : string.Join(",", searchCond));
                // A null view skips pager setup, logging and the JSON reply, and renders an empty
                // model even on POST.
                if (productView != null)
                {
                    pager.SetPages(productView.TotalProduct);
                    if (page <= 1)
                    {
                        GetSearchKeyValue(Request.UserHostAddress, string.IsNullOrEmpty(CBNumber) ? KeyWord : CBNumber, productView.TotalProduct, "MProuctListEN");
                    }
                    if (Request.HttpMethod.ToLower() == "post")
                    {
                        return Content(JsonConvert.SerializeObject(new
                        {
                            pm = productView,
                            pager = pager,
                            Title = Title,
                            KeyWord = KeyWord,
                            existsParameter = existsParameter,
                            PurchaseHelp = PurchaseHelp,
                            cbn = CBNumber,
                        }));
                    }
                    else
                    {
                        // Unlike ProductList, this BookScore record is written on every GET that
                        // has a view, with CBNumber taken from the request, not from a resolved
                        // standard product.
                        LogInfo LogsModel = new LogInfo();
                        LogsModel.Module = "BookScore";
                        LogsModel.LogType = "4";
                        LogsModel.TwoModule = "EN";
                        LogsModel.PageUrl = @"MProductlistEN";
                        LogsModel.ThreeModule = @"SearchKeyValue";
                        LogsModel.CBNumber = CBNumber;
                        LogsModel.IP = Request.UserHostAddress;
                        LogsModel.SearchValue = string.IsNullOrEmpty(CBNumber) ? KeyWord : CBNumber;
                        MLog.AddLog(LogsModel);
                        ViewBag.UserName = UserName;
                        ViewBag.Pager = pager;
                        ViewBag.Title = Title;
                        ViewBag.KeyWord = KeyWord;
                        ViewBag.cbn = CBNumber;
                        ViewBag.existsParameter = existsParameter;
                        ViewBag.PurchaseHelp = PurchaseHelp;
                        ViewBag.Properties = Properties;
                        ViewBag.SafetyInformation = SafetyInformation;
                        return View(productView);
                    }

                }
                else
                {
                    // The empty model still gets the title and any properties that SearchProductEN
                    // already set.
                    productView = new ProductSearchResultView();
                    ViewBag.UserName = UserName;
                    ViewBag.Pager = pager;
                    ViewBag.Title = Title;
                    ViewBag.KeyWord = KeyWord;
                    ViewBag.cbn = CBNumber;
                    ViewBag.existsParameter = existsParameter;
                    ViewBag.PurchaseHelp = PurchaseHelp;
                    ViewBag.Properties = Properties;
                    ViewBag.SafetyInformation = SafetyInformation;
                    return View(productView);
                }
            }
            else
            {
                // The title falls back to the raw keyword here, whereas the success path uses the
                // HTML-encoded form.
                ProductSearchResultView productView = new ProductSearchResultView();
                ViewBag.UserName = UserName;
                ViewBag.Pager = pager;
                ViewBag.Title = KeyWord;
                ViewBag.KeyWord = KeyWord;
                ViewBag.cbn = CBNumber;
                ViewBag.existsParameter = true;
                ViewBag.PurchaseHelp = null;
                ViewBag.Properties = null;
                ViewBag.SafetyInformation = null;
                return View(productView);
            }
        }
        /// <summary>
        /// English version of SearchProduct: ProductSearchEN built with "en", English-only titles,
        /// no direct-sales data, no highlighting. Properties load only when a CB number is
        /// resolved.
        /// </summary>
        private bool SearchProductEN(PagerSetting pager, string cbnumber, string keyWord, List<Condition> conditaions,
                      ref ProductSearchResultView productView, ref DataTable Properties, ref DataTable SafetyInformation, ref bool existsParameter, ref string Title,
                      ref DataTable PurchaseHelp)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(cbnumber) && Regex.IsMatch(cbnumber, "^CB[0-9]+$", RegexOptions.IgnoreCase))
            {
                // A new helper is created in each branch; all of them are built with "en".
                ProductSearchEN pdsh = new ProductSearchEN("en");
                if (conditaions.Count == 0)
                { productView = pdsh.SearchFromSql(cbnumber, pager.Page, pager.PageSize); }
                else
                { productView = pdsh.SencondSearchFromSql(cbnumber, conditaions, pager.Page, pager.PageSize); }
                if (productView != null && productView.StandardProduct != null)
                {
                    // Only the English name is used for the title; with no standard product the CB
                    // number is the title.
                    Title = productView.StandardProduct.EnglishName;
                }
                else
                {
                    Title = cbnumber;
                }
                // Properties come from the English helper through GetProductPropertyByCBNumberEN.
                GetProductPropertyByCBNumberEN(cbnumber, ref Properties, ref SafetyInformation);
            }
            else
            {
                ProductSearchEN ps = new ProductSearchEN("en");
                /*关键词*/
                if (!string.IsNullOrEmpty(keyWord))
                {
                    // Same decision as SearchProduct: a CB number lookup unless the helper routes
                    // the keyword straight to Lucene.
                    bool searchKeyWordsIsLucene = ps.GetSearchKeyWordsIsLucene(keyWord);
                    if (!searchKeyWordsIsLucene)
                    {
                        string[] cbns = ps.SearchCbNumberByKeyword(HttpUtility.HtmlEncode(keyWord));
                        // Several matches set result, so the caller redirects to the English
                        // search page.
                        if (cbns.Length > 1)
                        {
                            result = true;
                        }
                        else if (cbns.Length == 1)
                        {
                            if (conditaions.Count == 0)
                            { productView = ps.SearchFromSql(cbns[0], pager.Page, pager.PageSize); }
                            else
                            { productView = ps.SencondSearchFromSql(cbns[0], conditaions, pager.Page, pager.PageSize); }
                            if (productView != null && productView.StandardProduct != null)
                            {
                                if (productView.StandardProduct != null)
                                {
                                    Title = productView.StandardProduct.EnglishName;

                                }

                            }
                            else
                            {
                                Title = HttpUtility.HtmlEncode(keyWord);
                            }
                            // Unlike the Chinese path, properties load inside the single-match
                            // branch; with zero matches they stay null.
                            GetProductPropertyByCBNumberEN(cbns[0], ref Properties, ref SafetyInformation);
                        }
                        else
                        {
                            // No CB match falls back to the Lucene search with the HTML-encoded
                            // keyword.
                            if (conditaions.Count == 0) { productView = ps.SearchFromLucenc(HttpUtility.HtmlEncode(keyWord), pager.Page, pager.PageSize); }
                            else
                            { productView = ps.SencondSearchFromLucenc(HttpUtility.HtmlEncode(keyWord), conditaions, pager.Page, pager.PageSize); }
                            Title = HttpUtility.HtmlEncode(keyWord);
                        }
                    }
                    else
                    {
                        if (conditaions.Count == 0) { productView = ps.SearchFromLucenc(HttpUtility.HtmlEncode(keyWord), pager.Page, pager.PageSize); }
                        else
                        { productView = ps.SencondSearchFromLucenc(HttpUtility.HtmlEncode(keyWord), conditaions, pager.Page, pager.PageSize); }
                        Title = HttpUtility.HtmlEncode(keyWord);
                    }

                }
                else
                {
                    existsParameter = false;
                    // No CB number and no keyword: existsParameter is false and the title is
                    // English.
                    Title = "Product Search";
                }

            }
            // Found products get supplier data merged in and their filter items sorted; empty
            // results are returned unchanged.
            if (productView != null && productView.TotalProduct > 0)
            {
                ProductSearchEN p = new ProductSearchEN("en");
                int productCount = productView.Products.Count;
                if (productCount > 0)
                {
                    int[] pid = new int[productCount];
                    for (int j = 0; j < productCount; j++)
                    {
                        pid[j] = productView.Products[j].Id;
                    }
                    // One batch query for all product IDs, joined with "|", for example "5|9".
                    var productsWithSuppliers = p.GetProductsAndSuppliersById(string.Join("|", pid));
                    for (int i = 0; i < productCount; i++)
                    {
                        var view = productView.Products[i];
                        for (int j = 0; j < productsWithSuppliers.Count; j++)
                        {
                            ProductView s = productsWithSuppliers[j];
                            // The first record with a matching Id is copied onto the product; this
                            // version copies booth and country fields and never highlights text.
                            if (s.Id == view.Id)
                            {
                                view.EnterpriseExhibitionBoothID = s.EnterpriseExhibitionBoothID;
                                view.EnterpriseExhibitionBoothName = s.EnterpriseExhibitionBoothName;
                                view.Brand = s.Brand;
                                view.CBNumber = s.CBNumber;
                                view.CBSID = s.CBSID;
                                view.GMPId = s.GMPId;

                                view.ChinsesName = s.ChinsesName;
                                view.Content = s.Content;
                                view.EnglishName = s.EnglishName;
                                view.GlodProduct = s.GlodProduct;
                                view.IsGMP = s.IsGMP;
                                view.IsGold = s.IsGold;
                                view.IsShowProductDetail = s.IsShowProductDetail;
                                view.IsShowProductImg = s.IsShowProductImg;
                                view.PackAges = s.PackAges;
                                view.ProductId = s.ProductId;
                                view.ProductImg = s.ProductImg;
                                view.RedirectUrl = s.RedirectUrl;
                                view.SpotGoods = s.SpotGoods;
                                view.StockDate = s.StockDate;
                                view.Stocks = s.Stocks;
                                view.Supplier = s.Supplier;
                                view.Title = s.Title;
                                view.TopProduct = s.TopProduct;
                                view.Update = s.Update;
                                view.Cas = s.Cas;
                                view.Preferred = s.Preferred;
                                view.IsGoodProduct = s.IsGoodProduct;
                                view.BrandPromotion = s.BrandPromotion;
                                view.ProductThroughTrain = s.ProductThroughTrain;
                                view.EsOfflineDateOfSpotThroughTrain = s.EsOfflineDateOfSpotThroughTrain;
                                view.SpotThroughTrainDays = s.SpotThroughTrainDays;
                                view.IsCurrentStock = s.IsCurrentStock;
                                view.StockReadType = s.StockReadType;
                                view.LargeGoods = s.LargeGoods;
                                view.Country = s.Country;
                                break;
                            }
                        }
                    }
                }
                if (productView != null && productView.Conditions != null && productView.Conditions.Count > 0)
                {
                    foreach (var condition in productView.Conditions)
                    {
                        // The package condition is matched by its English name "Package", where
                        // SearchProduct matches a Chinese name; it is sorted with PackAgeComparer.
                        if ("Package".Equals(condition.Name))
                        {
                            List<ConditionItem> packageItems =
                                (List<ConditionItem>)condition.Items;
                            packageItems.Sort(new PackAgeComparer());
                        }
                        else
                        {
                            List<ConditionItem> items =
                                (List<ConditionItem>)condition.Items;
                            items.Sort();
                        }
                    }
                }
            }
            // True only when the keyword matched several CB numbers.
            return result;
        }
        #endregion
    }
}
