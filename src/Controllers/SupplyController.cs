/*
 * Serves the supply pages: a paged listing, a search action that always renders an empty listing,
 * and a detail page. Detail loads one supply, then fills ViewBag with related supplies, other
 * products, catalog navigation and a sales-restriction state before it logs the visit. The three
 * services are injected once through the constructor and shared by every action. Index and Detail
 * carry a culture attribute matching only zh-cn, and both fall back to the NotSupportGobalization
 * view when no data comes back.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Utils;
using System.Text.RegularExpressions;
using MyCmn;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    [HandleError]
    [NoOverWriteAttibute]
    public class SupplyController : BaseController
    {
        private readonly IChemialCatalogService _chemialCatalogService;
        private readonly IChemicalService _chemicalService;
        private readonly IChemicalSupplyService _chemicalSupplyService;

        public SupplyController(IChemicalSupplyService chemicalSupplyService, IChemialCatalogService chemialCatalogService, IChemicalService chemicalService)
        {
            _chemicalSupplyService = chemicalSupplyService;
            _chemialCatalogService = chemialCatalogService;
            _chemicalService = chemicalService;
        }


        [SupportGobalization(Culture = @"^zh-cn$")]
        public ActionResult Index(string language,int? start)
        {
            // A missing start becomes offset 0; the same pager goes to the service, and its Pages,
            // PageSize and Page are read only after that call.
            if (!start.HasValue) { start = 0; }
            var pager = new PagerSetting(start.Value);
            var supplies = _chemicalSupplyService.GetChemicalsForSupply(language, pager);
            // An empty result renders NotSupportGobalization, whatever the culture.
            if(supplies.Count==0)
                return View("NotSupportGobalization");
            ViewBag.Pages = pager.Pages;
            ViewBag.PageSize = pager.PageSize;
            // Integer division turns Page into a 1-based hundreds page: Page 0 or 99 gives 1, and
            // Page 100 gives 2.
            int page = (pager.Page + 100) / 100;
            ViewBag.Page = page;
            return View(supplies);
        }
         /// <summary>
         /// Language and key are not read; Index is rendered with an empty list as a single page of
         /// size 100.
         /// </summary>
         public ActionResult SearchSupply(string language,string key)
        {
            var supplies = new List<ChemicalSupplyViewModel>();
 
            ViewBag.Pages =1;
            ViewBag.PageSize = 100;
            return View("Index",supplies);
        }

        [SupportGobalization(Culture = @"^zh-cn$")]
        public ActionResult Detail(string language, int id)
        {
            LogInfo visitLog=new LogInfo();
                     
            var supply = _chemicalSupplyService.GetChemicalsForSupply(language, new ChemicalSupplyIdRequestService(id));
                    // A null supply, or an Id that does not convert to a positive int (fallback
                    // 0), counts as not found. The 404 log records the full URL, IP, requested id
                    // and user agent, and the status is set to 404 before the fallback view is
                    // returned.
                    if (supply == null || ValueProc.AsInt( supply.Id,0)<=0)
                    {
                        LogInfo logInfo = new LogInfo();
                        logInfo.Module = "404";
                        logInfo.TwoModule = "SupplyInfo";
                        logInfo.UserName=UserName;
                        logInfo.PageUrl = Request.Url.Scheme + "://" + Request.Url.Authority + Request.RawUrl;
                        logInfo.IP = Request.UserHostAddress;
                        logInfo.KeyValue1=ValueProc .AsString( id);
                        logInfo.KeyValue2 = Request.UserAgent;
                        MLog.AddLog(logInfo, "");
                        Response.StatusCode = 404;
                        HttpContext.ApplicationInstance.CompleteRequest();

                        return View("NotSupportGobalization");
                    }

                    //摘取数字编号并超链接
                    if (!string.IsNullOrEmpty(supply.Cas))
                    {
                        // For a single anchor such as <a href='x'>50-00-0</a>, group 1 is 50-00-0,
                        // so Cas keeps only the link text; text without an anchor is left as it
                        // is.
                        var matches = Regex.Match(supply.Cas, "<a .*>(.*)</a>");
                        if (matches.Success)
                        {
                            supply.Cas = matches.Groups[1].Value;
                        }
                    }

                    var relatedSupplies = _chemicalSupplyService.GetRelatedChemicalsForSupply(language,
                                                                                new ChemicalSupplyIdRequestService(id));
                    ViewBag.RelatedChemicalsForSupply = relatedSupplies;
                    // The supply id from the route is passed as the SupplierId.
                    var otherProducts =
                        _chemicalSupplyService.GetChemicalsSupplysForSupplier(
                            new ChemicalSupplierRequestToService {SupplierId = id}, language);
                    ViewBag.OtherProducts = otherProducts;
                    var catalogNodes = _chemialCatalogService.GetChemicalCatalog(new ChemicalIdRequestToService(supply.CBNumber),
                                                                       language);
                    ViewBag.Nodes = catalogNodes; //左侧分类导航
                    ViewBag.Id = id;
                    #region 禁用售卖html
                    ViewBag.ShowHtmlState = 0;
                    // Element 0 of the result is read as the product count and element 1 as the
                    // forbid flag, which is compared with "1" below. Each read makes its own call
                    // with the same CBNumber.
                    ViewBag.productNum = _chemicalService.GetGovermentforbidProductNum(supply.CBNumber)[0];
                    ViewBag.CompanyAuthenticationID = "";//企业认证id
                    ViewBag.ISGovermentforbidProduct = _chemicalService.GetGovermentforbidProductNum(supply.CBNumber)[1];
                    ViewBag.userNameStr = "false";
                    if (!string.IsNullOrEmpty(UserName))
                    {
                        ViewBag.userNameStr = "true";
                    }
                    string ipType = _chemicalService.GetIPType(Request.UserHostAddress);//查找IP类型
                        int productNum=0;
                        // The restriction state is only worked out for IP type "A" with a zh-cn
                        // language, matched without regard to case; in every other case
                        // ShowHtmlState stays 0. Here 3 means count 0 with flag "1", 1 means a
                        // positive count with no logged-in user, and 2 means a positive count for
                        // a user whose company authentication id parses to 0.
                        if (ipType=="A"&&(Regex.IsMatch(language, @"^zh-cn$", RegexOptions.IgnoreCase)))
                        {
                            // A non-numeric count is replaced with "0" so that the int.Parse calls
                            // below get a number.
                            if (!int.TryParse(ViewBag.productNum, out productNum))
                            {
                                ViewBag.productNum="0";
                            }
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
                                if (int.Parse(ViewBag.CompanyAuthenticationID) == 0)
                                {
                                    ViewBag.ShowHtmlState = 2;
                                }
                            }
                        }

                    #endregion 禁用售卖

                    #region 日志写法
                    // This visit log uses fixed module values and is written only for supplies
                    // that were found, after ViewBag is filled.
                    visitLog.Module = "BookScore";
                    visitLog.LogType = "4";
                    visitLog.TwoModule = "CN";
                    visitLog.PageUrl = "MSupplyInfo";
                    visitLog.CBNumber = Utils.Utils.GetString(supply.CBNumber);
                    visitLog.IP = Request.UserHostAddress;
                    visitLog.LoginUserName = UserName;
                    #endregion

                    MLog.AddLog(visitLog, "");

                    return View(supply);
        }
    }
}
