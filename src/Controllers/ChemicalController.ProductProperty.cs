/*
 * Builds the mobile chemical property page for one CBNumber in one of five cultures, filling the
 * ViewBag step by step from the chemical, MSDS and base services. A log record is started first,
 * and the language branch then adjusts it and picks the view name suffix. After that come the
 * related-article HTML and the core property record, which ends the request early if missing.
 * Nature, security, GHS, price, uses, related products, the CAS URL, a display-state code, NFPA
 * data and a search keyword follow. Only after all of these is the log written and the
 * language-specific view rendered with the property record as its model.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Mvc;
using Com.ZenmeTro.Transaction;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Utils;
using Com.ZenmeTro.M.WebStore.Helper;
using Com.ZenmeTro.Service.Interfaces;
using System.Text.RegularExpressions;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.Repository;
namespace Com.ZenmeTro.M.WebStore.Controllers
{
    [HandleError]
    [NoOverWriteAttibute]
    public partial class ChemicalController : BaseController
    {
        /// <summary>
        /// 化学品属性方法
        /// </summary>
        /// <param name="language">语言</param>
        /// <param name="id">化学品对应CBNumber</param>
        /// <returns></returns>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        [IPLimit]
        public ActionResult ProductProperty(string language, string id)
        {
            #region 日志记录
            // Defaults describe the Chinese page; the language branch below overwrites TwoModule
            // and PageUrl for every other supported culture, so zh-cn keeps these values.
            LogInfo log = new LogInfo();
            log.Module = "BookScore";
            log.LogType = "4";
            log.TwoModule = "CN";
            log.PageUrl = "MChemicalProductProperty";
            // The raw id goes into the ViewBag and every service call unchanged; only the logged
            // CBNumber passes through Utils.GetString.
            log.CBNumber = Utils.Utils.GetString(id);
            log.IP = Request.UserHostAddress;
            log.LoginUserName = UserName;
            #endregion

            ViewBag.CBNumber = id;

            #region 匹配不同的语言
            // A language query-string parameter overrides the route value, so the later regex
            // checks and the view name follow the query string whenever it is present.
            if (Request.QueryString["language"] != null)
            {
                language = Request.QueryString["language"];
            }

            // The suffix appended below must match an existing view; zh-cn adds none and renders
            // the base ProductProperty view.
            string strViewName = "ProductProperty";

            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
            {
                strViewName += ".EN-US";
                log.TwoModule = "EN";
                log.PageUrl = "MChemicalProductPropertyEN";
            }
            else if (Regex.IsMatch(language, "^ja-jp$", RegexOptions.IgnoreCase))
            {
                strViewName += ".JA-JP";
                // Only the Japanese page gets a catalog path, read from the Japanese product data.
                ViewBag.CatalogPath = _chemialCatalogService.GetChemicalCatalogPathFromJPProduct(id);
                log.TwoModule = "JP";
                log.PageUrl = "MChemicalProductPropertyJP";
            }
            else if (Regex.IsMatch(language, "^de-de$", RegexOptions.IgnoreCase))
            {
                strViewName += ".DE-DE";
                log.TwoModule = "DE";
                log.PageUrl = "MChemicalProductPropertyDE";
            }
            else if (Regex.IsMatch(language, "^zh-cn$", RegexOptions.IgnoreCase))
            {
                // The Chinese page alone loads two extra property groups, selected by their
                // category text in SymbolType, into Others_First and Others_Second.
                IList<ChemicalPropertyViewModel> othersFirst = _chemicalService.GetChemicalPropertyForOther(new ChemicalIdRequestToService(id) { SymbolType = "农药领域应用" }, language);
                ViewBag.Others_First = othersFirst;

                IList<ChemicalPropertyViewModel> othersSecond = _chemicalService.GetChemicalPropertyForOther(new ChemicalIdRequestToService(id) { SymbolType = "农药中毒急救措施" }, language);
                ViewBag.Others_Second = othersSecond;
            }
            else if (Regex.IsMatch(language, "^ko-kr$", RegexOptions.IgnoreCase))
            {
                log.TwoModule = "KR";
                log.PageUrl = "MChemicalProductPropertyKR";
                strViewName += ".KR-KR";
            }
            #endregion

            #region
            // Builds the Related articles block as raw HTML, with one ul per row, and sets
            // Attr_NewsInfo only when rows exist; otherwise the ViewBag entry stays unset.
            string newsList = string.Empty;

            string newsTitle = string.Empty;

            DataTable news = this._service.InitNewAContent(id);

            if (news != null && news.Rows.Count > 0)
            {
                newsTitle = "<div class=\"title arrow\"><b></b>Related articles</div>";
                for (int i = 0; i < news.Rows.Count; i++)
                {
                    string Month = news.Rows[i]["inputTimeMonth"].ToString();
                    string Day = news.Rows[i]["inputTimeDay"].ToString();
                    string Year = news.Rows[i]["inputTimeYear"].ToString();
                    newsList += "<ul class=\"list-hh\">";
                    newsList += "<li>";
                    // A non-empty NEWID makes the link point to "/" plus the id looked up by
                    // GetXBCPID; otherwise the row's own WebUrl is used after the slash.
                    if (news.Rows[i]["NEWID"].ToString().Length > 0)
                    {
                        string XBCPID = this._service.GetXBCPID(news.Rows[i]["NEWID"].ToString());
                        newsList = newsList + "<h3><a target='_blank' href='/" + XBCPID + "'>" + news.Rows[i]["Title"].ToString() + "</a></h3>";
                    }
                    else
                    {
                        newsList = newsList + "<h3><a target='_blank' href='/" + news.Rows[i]["WebUrl"].ToString() + "'>" + news.Rows[i]["Title"].ToString() + "</a></h3>";
                    }
                    // Date reads as month, day, full-width comma, year, e.g. "3 14，2021" for Month
                    // 3, Day 14, Year 2021.
                    newsList = newsList + "<span>" + Month + " " + Day + "，"+ Year +"</span>";
                    newsList += "</li>";
                    newsList += "</ul>";
                }
                ViewBag.Attr_NewsInfo = newsTitle + newsList;

            }
            #endregion

            //根据CBNumber查询相应的化学品属性
            var propertyDetail = _chemicalService.GetChemicalOld(new ChemicalIdRequestToService(id), language);
            // No property record means no page: the request returns the NotSupportGobalization
            // view and skips the log write at the end.
            if (propertyDetail == null)
            {

                return View("NotSupportGobalization");
            }

            #region 获取该化学产品的属性  
            ViewBag.ISGovermentforbidProduct = propertyDetail.ISGovermentforbidProduct;
            ViewBag.productNum = propertyDetail.dangerProductNum;

            // English reads nature properties under symbol type "b1"; every other language uses
            // "b".
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
            {
                IList<ChemicalPropertyViewModel> natures = _chemicalService.GetChemicalPropertyForNatureOld(new ChemicalIdRequestToService(id) { SymbolType = "b1" }, language);
                ViewBag.Natures = natures;
            }
            else
            {
                IList<ChemicalPropertyViewModel> natures = _chemicalService.GetChemicalPropertyForNatureOld(new ChemicalIdRequestToService(id) { SymbolType = "b" }, language);
                ViewBag.Natures = natures;
            }

            IList<ChemicalPropertyViewModel> securities = _chemicalService.GetChemicalPropertyForNatureOld(new ChemicalIdRequestToService(id) { SymbolType = "c" }, language);
            ViewBag.Secutirys = securities;

            // GHS pictograms, hazard codes and prices are fetched only for English and Japanese
            // pages.
            if (Regex.IsMatch(language, "^en-us$") || Regex.IsMatch(language, "^ja-jp$"))
            {
                //保护用品
                IList<GHSViewModel> listGHS = _msdsService.GetGHS(new ChemicalIdRequestToService(id), language, Request.UserHostAddress);
                ViewBag.GHS = listGHS;

                //GHS各项说明
                if (listGHS.Count > 0 && listGHS[0].Symbol != null)
                {
                    IList<GHSPHCodeViewModel> listHCode = _msdsService.GetGHSPHCode(new ChemicalIdRequestToService(id), language, Request.UserHostAddress, "HCode");
                    ViewBag.HCode = listHCode;
                    IList<GHSPHCodeViewModel> listPCode = _msdsService.GetGHSPHCode(new ChemicalIdRequestToService(id), language, Request.UserHostAddress, "PCode");
                    ViewBag.PCode = listPCode;
                }
                if (Regex.IsMatch(language, "^en-us$"))
                {
                    IList<ChemicalProductPriceViewModel> productPriceList = _chemicalService.GetChemicalProductPrice(new ChemicalIdRequestToService(id), "EN");
                    ViewBag.ProductPrice = productPriceList;
                }
                if (Regex.IsMatch(language, "^ja-jp$"))
                {
                    IList<ChemicalProductPriceViewModel> productPriceList = _chemicalService.GetChemicalProductPrice(new ChemicalIdRequestToService(id), "JP");
                    ViewBag.ProductPrice = productPriceList;
                }

            }
            #endregion

            #region 获取该化学产品的英文名称
            ViewBag.LinkProductName = _chemicalService.GetProdNameFromCBNumber(id);
            #endregion

            #region 获取该化学产品的用途
            // Uses symbol type by language: zh-cn "D", en-us "E", ja-jp "JP", de-de "DE", ko-kr
            // "KR".
            string symbolType = "D";
            if (Regex.IsMatch(language, "^en-us$"))
            {
                symbolType = "E";
            }
            else if (Regex.IsMatch(language, "^ja-jp$"))
            {
                symbolType = "JP";
            }
            else if (Regex.IsMatch(language, "^de-de$"))
            {
                symbolType = "DE";
            }
            else if (Regex.IsMatch(language, "^ko-kr$"))
            {
                symbolType = "KR";
            }
            IList<ChemicalPropertyViewModel> uses = _chemicalService.GetChemicalPropertyForNatureOld(new ChemicalIdRequestToService(id) { SymbolType = symbolType }, language);
            ViewBag.Uses = uses;
            #endregion

            #region 获取该化学产品的相关产品
            // Related-product codes differ from the uses codes above: zh-cn "C", en-us "E", ja-jp
            // "J", de-de "D", ko-kr "K". Here "D" means German, while above it means Chinese.
            symbolType = "C";
            if (Regex.IsMatch(language, "^en-us$"))
            {
                symbolType = "E";
            }
            else if (Regex.IsMatch(language, "^ja-jp$"))
            {
                symbolType = "J";
            }
            else if (Regex.IsMatch(language, "^de-de$"))
            {
                symbolType = "D";
            }
            else if (Regex.IsMatch(language, "^ko-kr$"))
            {
                symbolType = "K";
            }
            IList<ChemicalForRelateViewModel> relates = _chemicalService.GetChemicals(new ChemicalIdRequestToService(id) { SymbolType = symbolType }, language);
            ViewBag.Relates = relates;
            #endregion

            #region 获取该化学产品的CAS登录号网址
            ViewBag.CASURL = _chemicalService.GetCasDBUrl(new ChemicalIdRequestToService(id) { SymbolType = "C" }, language);
            #endregion

            #region 判断是否显示 物理性质、毒理性质、生态性质
            // Defaults mean show everything with no company id; only the zh-cn branch with IP type
            // "A" below can change them.
            ViewBag.ShowHtmlState = 0;
            ViewBag.CompanyAuthenticationID = "";

            // userNameStr is kept as the text "true" or "false", and the checks below compare
            // against those strings.
            ViewBag.userNameStr = "false";
            if (!string.IsNullOrEmpty(UserName))
            {
                ViewBag.userNameStr = "true";
            }

            //判断产品中性质数
            string ipType = _chemicalService.GetIPType(Request.UserHostAddress);
            if (ipType == "A" && Regex.IsMatch(language, "^zh-cn$", RegexOptions.IgnoreCase))
            {
                int productNum = 0;
                // productNum comes from the property record; anything that is not an integer is
                // replaced by "0" so the int.Parse calls below succeed.
                if (!int.TryParse(ViewBag.productNum, out productNum))
                {
                    ViewBag.productNum = "0";
                }
                // The checks run in order and the later ones win. Zero products with the
                // government-forbid flag "1" gives state 3. Products with no logged-in user give
                // 1, e.g. productNum "5" and an empty UserName give 1. Products with a logged-in
                // user whose company authentication id is 0 give 2.
                if (int.Parse(ViewBag.productNum) == 0 && ViewBag.ISGovermentforbidProduct == "1")
                {
                    ViewBag.ShowHtmlState = 3;
                }
                if (int.Parse(ViewBag.productNum) > 0 && ViewBag.userNameStr == "false")
                {
                    ViewBag.ShowHtmlState = 1;
                }
                if (int.Parse(ViewBag.productNum) > 0 && ViewBag.userNameStr == "true")
                {
                    ViewBag.CompanyAuthenticationID = _chemicalService.GetCompanyAuthenticationID(UserName);

                    // The authentication id is stored as returned and parsed here; a logged-in
                    // user with a non-zero id keeps state 0.
                    if (int.Parse(ViewBag.CompanyAuthenticationID) == 0)
                    {
                        ViewBag.ShowHtmlState = 2;
                    }
                }
            }
            #endregion
            //获取NFPA信息
            ViewBag.dsNFPA = _chemicalService.GetNFPA(id, Request.UserHostAddress, "EN");
            ViewBag.dsDescription = _chemicalService.GetNFPADescription("EN");

            //获取该品あるは該当シリーズ製品の主製品がどうか
            var dsIsMainCAS = _service.ProductIsMainProduct(id);
            bool isMainProduct = false;
            string productENName = "";
            string prodENameOrder = "";
            string CAS = "";
            string casOrder = "";
            string CBNumberOrder = "";

            // Only the first row of the first table is read; with no row, isMainProduct stays
            // false, ViewBag.isMainProduct is never set and no keyword is produced.
            if (dsIsMainCAS != null && dsIsMainCAS.Tables.Count > 0)
            {
                if (dsIsMainCAS.Tables[0].Rows.Count > 0)
                {
                    isMainProduct = (dsIsMainCAS.Tables[0].Rows[0]["IsMainProduct"].ToString() == "1") ? true : false;
                    ViewBag.isMainProduct = isMainProduct;
                    productENName = dsIsMainCAS.Tables[0].Rows[0]["ProductEnName"].ToString();
                    prodENameOrder = dsIsMainCAS.Tables[0].Rows[0]["ProdENameOrder"].ToString();
                    CAS = dsIsMainCAS.Tables[0].Rows[0]["CAS"].ToString();
                    casOrder = dsIsMainCAS.Tables[0].Rows[0]["CasOrder"].ToString();
                    CBNumberOrder = dsIsMainCAS.Tables[0].Rows[0]["CBNumberOrder"].ToString();
                }
            }

            if (isMainProduct)
            {
                // A main product's English name becomes the search keyword unless it is longer
                // than 50 characters. In that case the CAS number is used, or the CBNumber when
                // CAS is empty, each paired with its own order value.
                if (productENName.Length > 50)
                {
                    if (!string.IsNullOrEmpty(CAS))
                    {
                        ViewBag.KWD = CAS;
                        ViewBag.orderId = casOrder;
                    }
                    else
                    {
                        ViewBag.KWD = id;
                        ViewBag.orderId = CBNumberOrder;
                    }
                }
                else
                {
                    ViewBag.KWD = productENName;
                    ViewBag.orderId = prodENameOrder;
                }
            }
            // Logging happens only on the successful render path, after the language branch has
            // set the final module and page URL.
            MLog.AddLog(log, "");
            return View(strViewName, propertyDetail);
        }
    }
}
