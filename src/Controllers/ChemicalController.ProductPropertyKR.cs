/*
 * Builds the chemical detail page for one chemical id in the requested language. It picks a
 * localized view and logging labels, renders related articles into an HTML string, loads the
 * chemical model, and fills ViewBag with property lists, GHS data, uses, related products, a
 * display state, NFPA text and MSDS titles. If the model is not found it returns early, so the
 * visit log is written only when the page renders. The language is tested again at several later
 * points, and most of those later tests are case-sensitive.
 */
using System.Web;
using System.Web.Mvc;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.M.WebStore.Controllers;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Com.ZenmeTro.M.WebStore.Models;
using System.Text;
using Com.ZenmeTro.Utils;
using System.Linq.Expressions;
using System.Web.Http;
using System.Collections;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.Inquiry.ViewModels;
using Com.ZenmeTro.Infrastructure.Messages;
using Com.ZenmeTro.M.WebStore.HtmlPages;
using System.Data;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    public partial class ChemicalController : BaseController
    {
        /// <summary>
        /// 获取化学品精细信息
        /// </summary>
        /// <param name="language">语言信息</param>
        /// <param name="id">化学品ID,根据语言可以是CBINDex,CASIndex</param>
        [IPLimit]
        [App_Start.SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult ProductPropertyKR(string language, string id)
        {
            // The log starts with the Korean labels, and each language branch below overwrites
            // them, so ko-kr keeps these initial values.
            LogInfo info = new LogInfo();
            info.Module = "BookScore";//模块 得分来源标识
            info.LogType = "4";//产生日志类别 4 化学物质信息
            info.TwoModule = "KR";
            info.PageUrl = "MChemicalProductPropertyKR";
            info.CBNumber = Utils.Utils.GetString(id);
            info.IP = this.Request.UserHostAddress;
            info.LoginUserName = UserName;

            // The view name is this base plus a language suffix, for example en-us gives
            // "ProductProperty.EN-US". zh-cn adds no suffix and renders the base view.
            string viewName = "ProductProperty";
            // These branch tests ignore case, but the tests at 125 and 146 onward do not. A value
            // such as "EN-US" selects the English view here but falls to the default codes there.
            if (Regex.IsMatch(language, @"^en-us$", RegexOptions.IgnoreCase))
            {
                viewName += ".EN-US";
                info.TwoModule = "EN";
                info.PageUrl = "MChemicalProductPropertyEN";
            }
            else if (Regex.IsMatch(language, @"^ja-jp$", RegexOptions.IgnoreCase))
            {
                viewName += ".JA-JP";
                // Only the Japanese page gets a catalog path, taken from the Japanese product data
                // for this id.
                ViewBag.CatalogPath = _chemialCatalogService.GetChemicalCatalogPathFromJPProduct(id);

                info.TwoModule = "JP";
                info.PageUrl = "MChemicalProductPropertyJP";
            }
            else if (Regex.IsMatch(language, @"^de-de$", RegexOptions.IgnoreCase))
            {
                viewName += ".DE-DE";
                info.TwoModule = "DE";
                info.PageUrl = "MChemicalProductPropertyDE";
            }
            else if (Regex.IsMatch(language, @"^zh-cn$", RegexOptions.IgnoreCase))
            {
                // Only zh-cn loads these two extra property lists, selected by Chinese SymbolType
                // labels. The view receives them as Others_First and Others_Second.
                IList<ChemicalPropertyViewModel> othersViewModel = _chemicalService.GetChemicalPropertyForOther(new ChemicalIdRequestToService(id) { SymbolType = "农药领域应用" }, language);
                ViewBag.Others_First = othersViewModel;
                IList<ChemicalPropertyViewModel> Others_Second = _chemicalService.GetChemicalPropertyForOther(new ChemicalIdRequestToService(id) { SymbolType = "农药中毒急救措施" }, language);
                ViewBag.Others_Second = Others_Second;


                info.TwoModule = "CN";
                info.PageUrl = "MChemicalProductProperty";
            }
            else if (Regex.IsMatch(language, @"^ko-kr$", RegexOptions.IgnoreCase))
            {
                // ko-kr changes only the view name; the log keeps the KR labels set at the start.
                viewName += ".KR-KR";
            }

            /*读取相关文章*/
            string newList = string.Empty;
            string newList_title = string.Empty;
            // When the table is null or empty, Attr_NewsInfo is never assigned and the view
            // receives no related-articles block.
            DataTable dt_NewsInfo = _service.InitNewAContent(id);
            if (dt_NewsInfo != null && dt_NewsInfo.Rows.Count > 0)
            {
                newList_title = "<div class=\"title arrow\"><b></b>Related articles</div>";
                for (int i = 0; i < dt_NewsInfo.Rows.Count; i++)
                {
                    string tmpMonth = dt_NewsInfo.Rows[i]["inputTimeMonth"].ToString();
                    string tmpDay = dt_NewsInfo.Rows[i]["inputTimeDay"].ToString();
                    string tmpYear = dt_NewsInfo.Rows[i]["inputTimeYear"].ToString();

                    // Each article row gets its own list wrapper containing a single item.
                    newList += "<ul class=\"list-hh\">";
                    newList += "<li>";
                    // A non-empty NEWID is turned into a link path through GetXBCPID, which is one
                    // service call per such row. Otherwise the row's WebUrl column is used. Both
                    // are prefixed with "/".
                    if (dt_NewsInfo.Rows[i]["NEWID"].ToString().Length > 0)
                    {
                        string XBCPID = _service.GetXBCPID(dt_NewsInfo.Rows[i]["NEWID"].ToString());
                        newList += "<h3><a target='_blank' href='/" + XBCPID + "'>" + dt_NewsInfo.Rows[i]["Title"].ToString() + "</a></h3>";
                    }
                    else
                        newList += "<h3><a target='_blank' href='/" + dt_NewsInfo.Rows[i]["WebUrl"].ToString() + "'>" + dt_NewsInfo.Rows[i]["Title"].ToString() + "</a></h3>";

                    // The date text is the month and day separated by a space, then a full-width
                    // comma before the year.
                    newList += "<span>" + tmpMonth + " " + tmpDay + "，" + tmpYear + "</span>";
                    newList += "</li>";
                    newList += "</ul>";
                }
                ViewBag.Attr_NewsInfo = newList_title + newList;
            }

            // A null model returns the NotSupportGobalization view before any logging or further
            // lookups.
            ChemicalViewModel model = _chemicalService.GetChemicalOld(new ChemicalIdRequestToService(id), language);
            if (model == null)
                return View("NotSupportGobalization");
            else
            {
                ViewBag.ISGovermentforbidProduct = model.ISGovermentforbidProduct;
                // dangerProductNum is kept as given; it is only checked for being numeric later,
                // in the zh-cn branch at 207.
                ViewBag.productNum = model.dangerProductNum;

                // SymbolType "b" and "c" select two property groups, exposed as Natures and
                // Secutirys.
                IList<ChemicalPropertyViewModel> natures = _chemicalService.GetChemicalPropertyForNatureOld(new ChemicalIdRequestToService(id) { SymbolType = "b" }, language);
                ViewBag.Natures = natures;
                IList<ChemicalPropertyViewModel> secutiry = _chemicalService.GetChemicalPropertyForNatureOld(new ChemicalIdRequestToService(id) { SymbolType = "c" }, language);
                ViewBag.Secutirys = secutiry;

                // GHS data is loaded only for en-us, ja-jp and ko-kr. GHS.Count is read directly,
                // so GetGHS must return a list rather than null.
                if (Regex.IsMatch(language, @"^en-us$") || Regex.IsMatch(language, @"^ja-jp$") || Regex.IsMatch(language, @"^ko-kr$"))
                {
                    IList<GHSViewModel> GHS = _msdsService.GetGHS(new ChemicalIdRequestToService(id), language, this.Request.UserHostAddress);
                    ViewBag.GHS = GHS;
                    // Hazard and precautionary codes are fetched only when the first GHS entry has
                    // a Symbol.
                    if (GHS.Count > 0 && GHS[0].Symbol != null)
                    {
                        IList<GHSPHCodeViewModel> hCode = _msdsService.GetGHSPHCode(new ChemicalIdRequestToService(id), language, this.Request.UserHostAddress, "HCode");
                        ViewBag.HCode = hCode;
                        IList<GHSPHCodeViewModel> pCode = _msdsService.GetGHSPHCode(new ChemicalIdRequestToService(id), language, this.Request.UserHostAddress, "PCode");
                        ViewBag.PCode = pCode;
                    }
                    // Only en-us loads prices, always with the fixed code "EN".
                    if (Regex.IsMatch(language, @"^en-us$"))
                    {
                        //获取报价信息
                        IList<ChemicalProductPriceViewModel> ProductPrice = _chemicalService.GetChemicalProductPrice(new ChemicalIdRequestToService(id), "EN");
                        ViewBag.ProductPrice = ProductPrice;
                    }
                }
                ViewBag.LinkProductName = _chemicalService.GetProdNameFromCBNumber(id);
                #region 产品作用小类
                // Uses are queried with "D" for zh-cn or any unmatched language, "E" for en-us,
                // "JP", "DE" and "KR" for the others.
                string queryType = "D";
                if (Regex.IsMatch(language, @"^en-us$"))
                {
                    queryType = "E";
                }
                else if (Regex.IsMatch(language, @"^ja-jp$"))
                {
                    queryType = "JP";
                }
                else if (Regex.IsMatch(language, @"^de-de$"))
                {
                    queryType = "DE";
                }
                else if (Regex.IsMatch(language, @"^ko-kr$"))
                {
                    queryType = "KR";
                }
                IList<ChemicalPropertyViewModel> Uses = _chemicalService.GetChemicalPropertyForNatureOld(new ChemicalIdRequestToService(id) { SymbolType = queryType }, language);
                ViewBag.Uses = Uses;
                #endregion

                #region 相关CAS产品
                // The same variable is reused with a different code set for related products. Here
                // "D" means German, while above it was the default. For example, de-de queries
                // uses with "DE" and related products with "D".
                queryType = "C";
                if (Regex.IsMatch(language, @"^en-us$"))
                {
                    queryType = "E";
                }
                else if (Regex.IsMatch(language, @"^ja-jp$"))
                {
                    queryType = "J";
                }
                else if (Regex.IsMatch(language, @"^de-de$"))
                {
                    queryType = "D";
                }
                else if (Regex.IsMatch(language, @"^ko-kr$"))
                {
                    queryType = "Kr";
                }
                IList<ChemicalForRelateViewModel> Relates = _chemicalService.GetChemicals(new ChemicalIdRequestToService(id) { SymbolType = queryType }, language);
                ViewBag.Relates = Relates;

                #endregion



                // The CAS navigation link is built from the model's Id and KRName for every
                // language.
                ViewBag.CASURL = _chemicalService.GetNavigateKR(model.Id, model.KRName);

                // 0 is the default display state; only the zh-cn branch for IP type "A" below can
                // change it.
                ViewBag.ShowHtmlState = 0;


                //获取公司认证信息
                ViewBag.CompanyAuthenticationID = "";
                ViewBag.userNameStr = "false";
                if (!string.IsNullOrEmpty(UserName))
                {
                    ViewBag.userNameStr = "true";
                }
                // For example, productNum "0" with forbid flag "1" gives state 3. productNum "5"
                // without a login gives 1. productNum "5" with a login and authentication ID "0"
                // gives 2. A logged-in user with a non-zero ID stays at 0. The three conditions
                // are mutually exclusive.
                string strIPType = _chemicalService.GetIPType(this.Request.UserHostAddress);
                if ((strIPType == "A") && Regex.IsMatch(language, @"^zh-cn$", RegexOptions.IgnoreCase))
                {
                    int productNumber = 0;
                    // A non-numeric product count is reset to "0" so the int.Parse calls below can
                    // read it.
                    if (!int.TryParse(ViewBag.productNum, out productNumber))
                    {
                        ViewBag.productNum = "0";
                    }
                    if ((int.Parse(ViewBag.productNum) == 0) && (ViewBag.ISGovermentforbidProduct == "1"))
                    {
                        ViewBag.ShowHtmlState = 3;
                    }
                    if ((int.Parse(ViewBag.productNum) > 0) && (ViewBag.userNameStr == "false"))
                    {
                        ViewBag.ShowHtmlState = 1;
                    }
                    if ((int.Parse(ViewBag.productNum) > 0) && (ViewBag.userNameStr == "true"))
                    {
                        ViewBag.CompanyAuthenticationID = _chemicalService.GetCompanyAuthenticationID(UserName);
                        // The authentication ID is parsed as an integer; only a value of zero
                        // selects state 2.
                        if (int.Parse(ViewBag.CompanyAuthenticationID) == 0)
                        {
                            ViewBag.ShowHtmlState = 2;
                        }
                    }
                }

                //获取NFPA信息(暂时只针对美国地区)
                ViewBag.dsDescription = _chemicalService.GetNFPADescription("EN");

                // MSDS titles come from the US lookup for every language.
                IList<MsdsTitleViewModel> MSDS = _msdsService.GetMsdsTitlesUS(new ChemicalIdRequestToService(id), language);
                ViewBag.MSDS = MSDS;

                // The visit is logged only after every lookup above has completed without
                // throwing.
                MLog.AddLog(info, "");

                // The view chosen by language at the start is rendered with the loaded model.
                return View(viewName, model);
            }
        }
    }
}
