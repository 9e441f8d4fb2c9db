/*
 * Serves the chemical list, detail and supplier pages. Each action builds a PagerSetting or
 * request object, asks one of the injected services for data, puts extra values in ViewBag and
 * picks a view name, adding a culture suffix such as ".EN-US" when the language matches. Every
 * action carries the same five-culture SupportGobalization pattern. An empty list or null result
 * sends the "NotSupportGobalization" view. In the detail and supplier actions, the chemical found
 * first provides the id that keys the later supplier and related-chemical lookups.
 */
namespace Com.ZenmeTro.M.WebStore.Controllers
{
    using App_Start;
    using Infrastructure.Utility;
    using Service.Interfaces;
    using Service.Messages;
    using System.Web.Mvc;
    using System.Text.RegularExpressions;
    using WebBase;


    public partial class ChemicalController : BaseController
    {
        /// <summary>
        /// 化学物质最新目录
        /// </summary>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult New(string language,int id)
        {
            // In this action id is the page number, so it seeds the pager and is also echoed to
            // the view as ViewBag.Page.
            PagerSetting pagerSetting = new PagerSetting(id);

            var chemicals = _chemicalService.GetNewChemicals(language, pagerSetting);
            if (chemicals.Count == 0) return View("NotSupportGobalization");

            // Pages is read only after the service call that received pagerSetting, so the view
            // sees any value the service wrote into that shared object.
            ViewBag.Pages = pagerSetting.Pages;
            ViewBag.PageSize = pagerSetting.PageSize;
            ViewBag.Page = id;

            var viewName = "New";
            // The match ignores case, so "EN-US" also picks the English view; every other allowed
            // culture falls back to the base "New" view.
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
                viewName += ".EN-US";

            return View(viewName, chemicals);
        }

        /// <summary>
        /// 化学物质-通用化学品
        /// </summary>
		[SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        [OutputCache(CacheProfile = "OneDay", VaryByParam = "language;id")]
        public ActionResult General(string language, int id)
        {
            var pagerSetting = new PagerSetting(id);

            var chemicals = _chemicalService.GetGeneralChemicals(language, pagerSetting);
            if (chemicals.Count == 0) return View("NotSupportGobalization");

            // Unlike New, the whole pager object goes to the view rather than separate Pages and
            // PageSize values.
            ViewBag.PagerSetting = pagerSetting;

            var viewName = "General";
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
                viewName += ".EN-US";

            return View(viewName, chemicals);
        }

        /// <summary>
        /// 化学物质-CAS索引
        /// </summary>
		[SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        [OutputCache(CacheProfile = "OneDay", VaryByParam = "language;id;page")]
        public ActionResult Cas(string language, int id, int page)
        {
            // Here id selects the CAS index and page selects the page, which is why the cache
            // varies on all three parameters.
            var pagerSetting = new PagerSetting(page);

            var chemicals = _chemicalService.GetChemicals(new CasIndexRequestToService(id), language,pagerSetting);
            if (chemicals.Count == 0) return View("NotSupportGobalization");

            ViewBag.PagerSetting = pagerSetting;

            var viewName = "Cas";
            // Only en-us, ja-jp and de-de have their own views; zh-cn and ko-kr render the base
            // "Cas" view.
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
                viewName += ".EN-US";
            else if (Regex.IsMatch(language, "^ja-jp$", RegexOptions.IgnoreCase))
                viewName += ".JA-JP";
            else if (Regex.IsMatch(language, "^de-de$", RegexOptions.IgnoreCase))
                viewName += ".DE-DE";

            // The full index list is fetched on every uncached request, even though only one index
            // is highlighted through CurrentCasIndex.
            ViewBag.CasIndex = _casIndexService.GetCasIndexs();

            ViewBag.CurrentCasIndex = id;
            return View(viewName, chemicals);
        }

        /// <summary>
        /// 化学品详述
        /// </summary>
		[SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        [OutputCache(CacheProfile = "20Seconds", VaryByParam = "language;id")]
        [IPLimit]
        public ActionResult DetailForCas(string language, string id)
        {
            #region

            // The log record starts with Chinese-page defaults and is filled in as the method
            // runs. It is written only at the end, so the early returns for a missing id or an
            // unknown CAS log nothing.
            Com.ZenmeTro.Utils.LogInfo logInfo = new Utils.LogInfo();
            logInfo.Module = "BookScore";
            logInfo.LogType = "4";
            logInfo.TwoModule = "CN";
            logInfo.PageUrl = "MCASDetail";
            logInfo.IP = this.Request.UserHostAddress;
            if (string.IsNullOrEmpty(id)) return View("NotSupportGobalization");

            var chemical = _chemicalService.GetChemical( new CasRequestToService(id), language);
            if (chemical.Count == 0) return View("NotSupportGobalization");

            // Only the first matching record's CBNumber is used, and that value keys the supplier
            // query, the related chemicals and the structure image below.
            var cbNumber = chemical[0].CBNumber;
            logInfo.CBNumber = Com.ZenmeTro.Utils.Utils.GetString(cbNumber);
            var viewName = "DetailForCas";
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
            {
                viewName += ".EN-US";
                // Both TwoModule and PageUrl are overwritten together, so English views never log
                // with the CN defaults.
                logInfo.TwoModule = "EN";
                logInfo.PageUrl = "MCASDetailEN";
            }


            var chemicalIdAndProviceIdRequestToService = new ChemicalIdAndProviceIdRequestToService
                                                             {
                                                                 ChemicalId = cbNumber,
                                                                 ProviceId = 1008
                                                             };
            var suppliers = _supplierService.GetSuppliers(chemicalIdAndProviceIdRequestToService, language);

            ViewBag.Suppliers = suppliers;


            // One request object serves two calls: SymbolType is "F" for the related-chemical
            // query and is then switched to "C" for the structure image, so the order of these
            // assignments matters.
            var request = new ChemicalIdRequestToService(cbNumber);
            request.SymbolType = "F";
            var relatesChemical = _chemicalService.GetChemicals(request, language);
            ViewBag.RelatesChemical = relatesChemical;

            ViewBag.Cas = id;
            ViewBag.CBNumber = cbNumber;

            request.SymbolType = "C";
            ViewBag.StructImage = _chemicalService.GetStructImage(request);
            Com.ZenmeTro.Utils.MLog.AddLog(logInfo, "");
            return View(viewName, chemical);

            #endregion

        }

        /// <summary>
        /// 化学品供应商
        /// </summary>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Supplier(string language, string id, int? supplierId)
        {
            if (string.IsNullOrEmpty(id))
            {
                // A route id takes precedence; otherwise the CBNumber query value is used, and it
                // may still be null.
                id = Request.QueryString["CBNumber"];
            }

            if (supplierId == null)
            {
                // A request with neither supplierId nor a numeric CBSID gets the not-found view.
                int cbsid;
                if (!int.TryParse(Request.QueryString["CBSID"], out cbsid)) return View("NotSupportGobalization");
                // Copying the parsed value into supplierId makes the later supplierId.Value reads
                // valid on both paths.
                supplierId = cbsid;
            }

            var supplier = _supplierService.GetSupplier(new SupplierIdRequestToService(supplierId.Value), language);
            if (supplier == null) return View("NotSupportGobalization");

            ViewBag.Supplier = supplier;

            var chemical = _chemicalService.GetChemical(new ChemicalIdRequestToService(id), language);
            // This lookup is checked for null, unlike DetailForCas, which checks for an empty
            // result.
            if (chemical == null) return View("NotSupportGobalization");

            ViewBag.Chemical = chemical;

            var request = new ChemicalSupplierRequestToService();
            request.ChemicalId = id;
            request.SupplierId = supplierId.Value;

            var chemicalSumarys = _chemicalSupplyService.GetChemicalsForSupply(request, language);

            var viewName = "Supplier";
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
                viewName += ".EN-US";

            return View(viewName, chemicalSumarys);
        }

        /// <summary>
        /// 化学物质-化学品目录,单个供应商所有目录
        /// </summary>
		[SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult IndexProduct(string language, int id, int page)
        {
            var viewName = "IndexProduct";
            // In this action only ja-jp has its own view; en-us and the other cultures use
            // "IndexProduct".
            if (Regex.IsMatch(language, "^ja-jp$", RegexOptions.IgnoreCase))
                viewName += ".JA-JP";

            // The catalog is loaded before the chemicals query, so it is fetched even when the
            // page is empty and the not-found view is returned.
            ViewBag.Catalog = _casIndexService.GetSupplierIndexsOld();

            var pagerSetting = new PagerSetting(page);

            var chemicals = _chemicalService.GetChemicals(new CasIndexRequestToService(id), language, pagerSetting);
            if (chemicals.Count == 0) return View("NotSupportGobalization");

            ViewBag.CurrentCasIndex = id;
            ViewBag.PagerSetting = pagerSetting;

            return View(viewName, chemicals);
        }

        /// <summary>
        /// 英文产品目录页面
        /// </summary>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult ProductCatalog_EN(string language)
        {
            // The catalog roots go to ViewBag, and a second call that returns roots together with
            // their children becomes the model.
            var catalogs = _chemialCatalogService.GetChemicalCatalogRootEN();

            ViewBag.Roots = catalogs;

            return View(_chemialCatalogService.GetChemicalCatalogRootAndChildEN());
        }
    }
}
