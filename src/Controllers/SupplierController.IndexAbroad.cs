/*
 * Serves the overseas supplier page for one chemical in the requested culture. A second action
 * re-renders the same page when a province filter is chosen. Both actions pick a culture-specific
 * view name and load the chemical's distribution areas, the chemical itself and its synonyms
 * through the two services. They then build a supplier request from the ProvID and start query
 * values and pass a pager to GetSuppliers. A null chemical returns the NotSupportGobalization view
 * before any supplier lookup. Only the first action is IP-limited and writes a log entry; the
 * second reads the chemical id from the CBNumber query value instead of the route.
 */
using Com.ZenmeTro.Service.Interfaces;
using System.Web;
using System.Web.Mvc;
using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Infrastructure.Utility;
using System.Text.RegularExpressions;
using Com.ZenmeTro.M.WebStore.App_Start;
using WS=Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Utils;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    public partial class SupplierController : WebBase.BaseController
    {
        #region 境外供应商

        /// <summary>
        /// Five cultures pass this filter, but only en-us and ja-jp get their own view suffix, so
        /// zh-cn, de-de and ko-kr render the plain IndexAbroad view.
        /// </summary>
        [SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        [App_Start.IPLimit]
        public ActionResult IndexAbroad(string language, string id)
        {
            string resultView = "IndexAbroad";
            // The log defaults describe the Chinese page, and the branches below overwrite
            // TwoModule and PageUrl: language "EN-US" matches case-insensitively, giving view
            // "IndexAbroad.EN-US" and TwoModule "EN".
            LogInfo logModel = new LogInfo();
            logModel.Module = "BookScore";
            logModel.LogType = "4";
            logModel.TwoModule = "CN";
            logModel.PageUrl = "MProdSupplierGW";
            logModel.CBNumber = Com.ZenmeTro.Utils.Utils.GetString(id);
            logModel.IP = Request.UserHostAddress;
            if (Regex.IsMatch(language, @"^en-us$", RegexOptions.IgnoreCase))
            {
                resultView += ".EN-US";
                logModel.TwoModule = "EN";
                logModel.PageUrl = "MProdSupplierGWEN";
            }
            else if (Regex.IsMatch(language, @"^ja-jp$", RegexOptions.IgnoreCase))
            {
                resultView += ".JA-JP";
                logModel.TwoModule = "JP";
                logModel.PageUrl = "MProdSupplierGWJP";
            }
            // The log is written before the chemical lookup, so a request that ends in
            // NotSupportGobalization is still recorded.
            MLog.AddLog(logModel, "");
            IList<DistributionAreaForSupplierViewModel> areas = _supplierService.GetDistributionAreaForSupplier(new WS.ChemicalIdRequestToService(id), BusinessRangeByCountryViewModel.GW, language);
            ChemicalViewModel chemical = _chemicalService.GetChemical(new WS.ChemicalIdRequestToService(id), language);
            // Returning here skips the synonym and supplier queries; the areas already fetched are
            // never placed in ViewBag.
            if (chemical == null)
            {
                return View("NotSupportGobalization");
            }
            ViewBag.Areas = areas;
            ViewBag.Chemical = chemical;
            SynonymViewModel synonym = _chemicalService.GetSynonym(new WS.ChemicalIdRequestToService(id), language);
            ViewBag.Synonym = synonym;
            #region 供应商列表
            string proviceId = Request.QueryString["ProvID"];
            string start = Request.QueryString["start"];
            Com.ZenmeTro.Service.Messages.ChemicalIdAndProviceIdRequestToService request = new Com.ZenmeTro.Service.Messages.ChemicalIdAndProviceIdRequestToService();
            request.ChemicalId = id;
            // A missing or empty ProvID defaults to province 1001, and a non-numeric value makes
            // int.Parse throw FormatException.
            request.ProviceId = string.IsNullOrEmpty(proviceId) ? 1001 : int.Parse(proviceId);
            // start is one-based in the query and zero-based for PagerSetting, so start=3 gives 2
            // and an absent value gives 0; checked makes start=-2147483648 throw OverflowException
            // instead of wrapping.
            int pager_start = string.IsNullOrEmpty(start) ? 0 : checked(int.Parse(start) - 1);
            PagerSetting pager = new PagerSetting(pager_start);
            IList<SupplierViewModel> model = _supplierService.GetSuppliers(request, BusinessRangeByCountryViewModel.GW, pager, language);
            ViewBag.Pager = pager;
            // The ProvID parse is repeated with the same 1001 default so the view knows the
            // selected province.
            ViewBag.AreaId = string.IsNullOrEmpty(proviceId) ? 1001 : int.Parse(proviceId);
            #endregion
            return View(resultView, model);
        }
        #endregion

        #region 境外供应商切换省份

        [SupportGobalization(Culture = @"^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult IndexAbroadProvice(string language)
        {
            // View selection matches IndexAbroad, but no log entry is written here.
            string resultView = "IndexAbroad";
            if (Regex.IsMatch(language, @"^en-us$", RegexOptions.IgnoreCase))
            {
                resultView += ".EN-US";
            }
            else if (Regex.IsMatch(language, @"^ja-jp$", RegexOptions.IgnoreCase))
            {
                resultView += ".JA-JP";
            }
            // The chemical id comes from the query string, so a missing CBNumber yields null and
            // null is passed to every service request below.
            string id = Request.QueryString["CBNumber"];
            IList<DistributionAreaForSupplierViewModel> areas = _supplierService.GetDistributionAreaForSupplier(new WS.ChemicalIdRequestToService(id), BusinessRangeByCountryViewModel.GW, language);
            ChemicalViewModel chemical = _chemicalService.GetChemical(new WS.ChemicalIdRequestToService(id), language);
            if (chemical == null)
            {
                return View("NotSupportGobalization");
            }
            ViewBag.Areas = areas;
            ViewBag.Chemical = chemical;
            SynonymViewModel synonym = _chemicalService.GetSynonym(new WS.ChemicalIdRequestToService(id), language);
            ViewBag.Synonym = synonym;
            #region 供应商列表
            string proviceId = Request.QueryString["ProvID"];
            string start = Request.QueryString["start"];
            Com.ZenmeTro.Service.Messages.ChemicalIdAndProviceIdRequestToService request = new Com.ZenmeTro.Service.Messages.ChemicalIdAndProviceIdRequestToService();
            request.ChemicalId = id;
            request.ProviceId = string.IsNullOrEmpty(proviceId) ? 1001 : int.Parse(proviceId);
            int pager_start = string.IsNullOrEmpty(start) ? 0 : checked(int.Parse(start) - 1);
            PagerSetting pager = new PagerSetting(pager_start);
            IList<SupplierViewModel> model = _supplierService.GetSuppliers(request, BusinessRangeByCountryViewModel.GW, pager, language);
            ViewBag.Pager = pager;
            ViewBag.AreaId = string.IsNullOrEmpty(proviceId) ? 1001 : int.Parse(proviceId);
            #endregion
            return View(resultView, model);
        }
        #endregion

    }
}
