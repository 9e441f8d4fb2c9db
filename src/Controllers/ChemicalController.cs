/*
 * Serves the localized chemical product page for one id. It normalizes the id's case by language,
 * chooses the view and log labels, and builds a related-articles HTML block. It then loads the
 * chemical model and fills ViewBag with many lookups keyed by id and language, then sets a prompt
 * state for zh-cn visitors whose IP type is "A". The LogInfo built at the start is written only at
 * the end, so requests that stop early leave no log entry.
 */
using Com.ZenmeTro.M.Model;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Utils;
using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    [Com.ZenmeTro.M.WebStore.WebBase.NoOverWriteAttibute]
    [HandleError]
    public partial class ChemicalController : BaseController
    {
        /// <summary>
        /// Only the five listed cultures match, and the cached output is kept separately for each
        /// language and id pair.
        /// </summary>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        [OutputCache(CacheProfile = "20Seconds", VaryByParam = "language;id")]
        [IPLimit]
        public ActionResult Index(string language, string id)
        {
            // The comparison is case-sensitive, so only exactly "zh-cn" lowercases the id; every
            // other language uppercases it, e.g. "cb123" under en-us becomes "CB123". A null id
            // throws here.
            if (language == "zh-cn")
            {
                id = id.ToLower();
            }
            else
            {
                id = id.ToUpper();

            }
            LogInfo logInfo = new LogInfo();

            var viewname = "Index";
            // These defaults describe the Chinese page; the language branches below overwrite
            // TwoModule and PageUrl.
            logInfo.Module = "BookScore";
            logInfo.LogType = "4";
            logInfo.TwoModule = "CN";
            logInfo.PageUrl = "MProductChemicalProperties";
            logInfo.CBNumber = Utils.Utils.GetString(id);
            logInfo.IP = Request.UserHostAddress;
            logInfo.LoginUserName = UserName;

            // zh-cn and ko-kr fall through and keep the plain "Index" view. Only en-us sets
            // CatalogPath and ProductDescription.
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
            {
                viewname += ".EN-US";
                ViewBag.CatalogPath = _chemialCatalogService.GetChemicalCatalogPathFromENProduct(id);        

                ViewBag.ProductDescription = Tools.GetProductDescription(id);
                logInfo.TwoModule = "EN";
                logInfo.PageUrl = "MProductChemicalPropertiesEN";
            }
            else if (Regex.IsMatch(language, "^ja-jp$", RegexOptions.IgnoreCase))
            {
                viewname += ".JA-JP";
                logInfo.TwoModule = "JP";
                logInfo.PageUrl = "MProductChemicalPropertiesJP";
            }
            else if (Regex.IsMatch(language, "^de-de$", RegexOptions.IgnoreCase))
            {
                // de-de reuses the EN-US view but is logged under its own DE labels.
                viewname += ".EN-US";
                logInfo.TwoModule = "DE";
                logInfo.PageUrl = "MProductChemicalPropertiesDE";
            }

            string newsList = string.Empty;
            string newsTitle = string.Empty;
            // With no rows, NewsInfo is left unset rather than set to an empty string.
            DataTable news = _service.InitNewAContent(id);
            if (news != null && news.Rows.Count > 0)
            {
                newsTitle = "<div class=\"title arrow\"><b></b>Related articles</div>";
                for (int index = 0; index < news.Rows.Count; ++index)
                {
                    string month = news.Rows[index]["inputTimeMonth"].ToString();
                    string day = news.Rows[index]["inputTimeDay"].ToString();
                    string year = news.Rows[index]["inputTimeYear"].ToString();
                    newsList += "<ul class=\"list-hh\">";
                    newsList += "<li>";
                    // A non-empty NEWID takes priority: its XBCPID becomes the link path;
                    // otherwise the row's WebUrl is used. Both the path and the title are encoded
                    // before being concatenated.
                    if (news.Rows[index]["NEWID"].ToString().Length > 0)
                    {
                        //XBCPID 編碼
                        string XBCPID = _service.GetXBCPID(news.Rows[index]["NEWID"].ToString());
                        newsList = newsList + "<h3><a target='_blank' href='/" + HttpUtility.HtmlAttributeEncode(XBCPID) + "'>" + HttpUtility.HtmlEncode(news.Rows[index]["Title"].ToString()) + "</a></h3>";
                    }
                    else
                        newsList = newsList + "<h3><a target='_blank' href='/" + HttpUtility.HtmlAttributeEncode(news.Rows[index]["WebUrl"].ToString()) + "'>" + HttpUtility.HtmlEncode(news.Rows[index]["Title"].ToString()) + "</a></h3>";
                    // The date renders as month, space, day, a fullwidth comma, then year, e.g.
                    // "March 5，2020".
                    newsList = newsList + "<span>" + HttpUtility.HtmlEncode(month) + " " + HttpUtility.HtmlEncode(day) + "，" + HttpUtility.HtmlEncode(year) + "</span>";
                    newsList += "</li>";
                    newsList += "</ul>";
                }

                ViewBag.NewsInfo = newsTitle + newsList;
            }

            var model = _chemicalService.GetChemical(new ChemicalIdRequestToService(id), language);
          

            // Returning here skips both the remaining lookups and the log write at the end.
            if (model == null)
            {
                return View("NotSupportGobalization");
            }


            ViewBag.ISGovermentforbidProduct = model.ISGovermentforbidProduct;
            ViewBag.productNum = model.dangerProductNum;//找危险品
            ViewBag.Synonym = _chemicalService.GetSynonym(new ChemicalIdRequestToService(id), language);

            ChemicalIdAndProviceIdRequestToService requestForSupplier = new ChemicalIdAndProviceIdRequestToService();
            requestForSupplier.ChemicalId = id;
            // The province id is a fixed value for every request.
            requestForSupplier.ProviceId = 1000;
            ViewBag.Suppliers = _supplierService.GetSuppliersFrom(requestForSupplier, language);
         

            ViewBag.News = _chemicalNewsService.GetChemicalNews(new ChemicalIdRequestToService(id), language);
            ViewBag.Description = _chemicalService.GetChemicalSummary(new ChemicalIdRequestToService(id), language);      
    
            string lanType = "C";
            // No IgnoreCase here, so only lowercase "en-us" selects "E"; ja-jp, de-de, ko-kr and
            // zh-cn all query with "C".
            if (Regex.IsMatch(language, "^en-us$"))
            {
                lanType = "E";
            }
            ViewBag.Relates = _chemicalService.GetChemicals(new ChemicalIdRequestToService(id) { SymbolType = lanType }, language);
            ViewBag.Supplys = _chemicalSupplyService.GetChemicalsForSupply(new ChemicalIdRequestToService(id), language);
            // The same lookup runs twice, with SymbolType "B" for Natures and "C" for Secutirys.
            ViewBag.Natures = _chemicalService.GetChemicalPropertyForNature(new ChemicalIdRequestToService(id) { SymbolType = "B" }, language);
            ViewBag.Secutirys = _chemicalService.GetChemicalPropertyForNature(new ChemicalIdRequestToService(id) { SymbolType = "C" }, language);
            ViewBag.Uses = _chemicalService.GetChemicalPropertyForUse(new ChemicalIdRequestToService(id), language);
            ViewBag.MSDS = _msdsService.GetMsdsTitles(new ChemicalIdRequestToService(id), language);
            ViewBag.Others = _chemicalService.GetChemicalPropertyForOther(new ChemicalIdRequestToService(id) { SymbolType = "农药中毒急救措施" }, language);

            ViewBag.RawMaterials = _chemicalService.GetChemicalsForRawMaterials(new ChemicalIdRequestToService(id), language);

            ViewBag.Nodes = _chemialCatalogService.GetChemicalCatalog(new ChemicalIdRequestToService(id), language);

            ViewBag.RelatedChemicalCatalog = _chemicalService.RelatedChemicalCatalog(new ChemicalIdRequestToService(id), language);
            //计算价格时也会用到model.Cas
            ViewBag.Prices = _supplierChemicalPriceService.GetSupplierChemicalPrices(new CasRequestToService(model.Cas), language);
            ViewBag.RelatedProductName = Tools.CheckProductToSupplier(id);//判断是否在返回产品库


            ViewBag.CBNumber = id;

            // 0 means no prompt; the region below may raise it to 1, 2 or 3.
            ViewBag.ShowHtmlState = 0;
            ViewBag.CompanyAuthenticationID = "";
            if (!string.IsNullOrEmpty(UserName))
            {
                // Stored as the string "true" or "false" because the region below reads it back
                // with bool.Parse.
                ViewBag.userNameStr = "true";
            }
            else
            {
                ViewBag.userNameStr = "false";
            }
            #region 提示
            string ipType = _chemicalService.GetIPType(Request.UserHostAddress);
            // The prompt logic runs only when the IP type is "A" and the language is zh-cn,
            // ignoring case.
            if (ipType == "A" && Regex.IsMatch(language, "^zh-cn$", RegexOptions.IgnoreCase))
            {
                int productnum;
                // A productNum that does not parse is reset to "0", so the Int32.Parse calls below
                // cannot fail on it.
                if (!int.TryParse(ViewBag.productNum, out productnum))
                {
                    ViewBag.productNum = "0";
                }
                // State 3 needs zero products and the flag equal to the string "1".
                if (Int32.Parse(ViewBag.productNum) == 0 &&
                    ViewBag.ISGovermentforbidProduct == "1")
                {
                    ViewBag.ShowHtmlState = 3;
                }

                // States 2 and 3 cannot both be set, since one needs zero products and the other
                // more than zero. The company id must be a numeric string or Int32.Parse throws;
                // only a parsed value of 0 gives state 2.
                if (Int32.Parse(ViewBag.productNum) > 0 &&
                   bool.Parse(ViewBag.userNameStr) == true)//危化品企业登录项提示
                {
                    ViewBag.CompanyAuthenticationID = _chemicalService.GetCompanyAuthenticationID(UserName);
                    if (Int32.Parse(ViewBag.CompanyAuthenticationID) == 0)
                    {
                        ViewBag.ShowHtmlState = 2;
                    }
                }

                // Logged-in users cannot reach this branch, so state 1 never overwrites state 2.
                if (Int32.Parse(ViewBag.productNum) > 0 &&
                    bool.Parse(ViewBag.userNameStr) == false)
                {
                    ViewBag.ShowHtmlState = 1;
                }
            }
            #endregion
            // Written only on the successful path, after every lookup has run.
            Com.ZenmeTro.Utils.MLog.AddLog(logInfo, "");
            return View(viewname, model);




        }
      
    }
}
