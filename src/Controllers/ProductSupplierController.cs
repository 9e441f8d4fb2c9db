/*
 * Serves two localized supplier pages: an index of suppliers under one CAS index entry and a
 * detail page for one supplier with a paged list of its chemicals. Each action picks a view name
 * with a Japanese or German suffix, fetches data through the injected services and fills ViewBag.
 * The same PagerSetting, built from the requested page number, goes to the service and then to the
 * view.
 */
using System.Text.RegularExpressions;
using System.Web.Mvc;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    [NoOverWriteAttibute]
    public class ProductSupplierController : Controller
    {
        private readonly ICasIndexService _casIndexService;
        private readonly IChemicalService _chemicalService;

        public ProductSupplierController(ICasIndexService casIndexService, IChemicalService chemicalService)
        {
            _casIndexService = casIndexService;
            _chemicalService = chemicalService;
        }

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Index(int id, int page, string language)
        {
            var fileName = "Index";
            // Only ja-jp and de-de have their own view files. zh-cn, en-us and ko-kr keep the
            // plain "Index". For example, "DE-DE" matches case-insensitively and gives
            // "Index.DE-DE".
            if (Regex.IsMatch(language, "^ja-jp$", RegexOptions.IgnoreCase))
                fileName += ".JA-JP";
            else if (Regex.IsMatch(language, "^de-de$", RegexOptions.IgnoreCase))
                fileName += ".DE-DE";

            // The full supplier catalog and the selected index id let the view mark the current
            // entry.
            ViewBag.Catalog = _casIndexService.GetSupplierIndexs();
            ViewBag.CurrentCasIndex = id;
            var setting = new PagerSetting(page);
            var model = _chemicalService.GetProductSuppliers(new CasIndexRequestToService(id), language, setting);
            ViewBag.PagerSetting = setting;
            return View(fileName, model);
        }

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Detail(int id, int page, string language)
        {
            var fileName = "Detail";
            if (Regex.IsMatch(language, "^ja-jp$", RegexOptions.IgnoreCase))
                fileName += ".JA-JP";
            else if (Regex.IsMatch(language, "^de-de$", RegexOptions.IgnoreCase))
                fileName += ".DE-DE";

            var supplierModel = _chemicalService.GetProductSupplierDetail(id, language);
            var setting = new PagerSetting(page);
            var model = _chemicalService.GetChemicals(new SupplierIdRequestToService(id), language, setting);
            ViewBag.Chemicals = model;
            ViewBag.PagerSetting = setting;
            // The supplier is the view model, and its chemicals travel separately in
            // ViewBag.Chemicals.
            return View(fileName, supplierModel);
        }
    }
}
