/*
 * Serves chemical drug-manual pages. Each action loads a manual for the id and language from the
 * manual service, looks up suppliers for that manual's CBNumber, and hands both to the view. Index
 * and Index2005 differ in which service method supplies the manual and in the extra ViewBag value
 * each sets (Name versus Id).
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.M.WebStore.App_Start;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    [HandleError, NoOverWriteAttibute]
    public class DrugsManualController : Controller
    {
        private readonly IChemicalDrugsManualService _chemicalDrugsManualService;
        private readonly ISupplierService _supplierService;

        public DrugsManualController(IChemicalDrugsManualService chemicalDrugsManualService, ISupplierService supplierService)
        {
            _chemicalDrugsManualService = chemicalDrugsManualService;
            _supplierService = supplierService;
        }

        //
        // GET: /DrugsManual/
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Index(string language,string id)
        {
            // When the service returns null for this id and language, the action stops here and
            // shows the NotSupportGobalization view, so no supplier lookup runs.
            ChemicalDrugsManualViewModel chemicalDrugsManual = _chemicalDrugsManualService.GetChemicalDrugsManual(new ChemicalNameRequestToService(id), language);
            if (chemicalDrugsManual == null) return View("NotSupportGobalization");
            ChemicalIdAndProviceIdRequestToService chemicalIdAndProviceIdRequestToService = new ChemicalIdAndProviceIdRequestToService();
            // Suppliers are keyed by the manual's CBNumber, not by the raw id from the URL, so the
            // supplier list can only be built once the manual has been found.
            chemicalIdAndProviceIdRequestToService.ChemicalId = chemicalDrugsManual.CBNumber;
            // Fixed value sent as ProviceId on every request from both actions.
            chemicalIdAndProviceIdRequestToService.ProviceId = 1008;
            IList<SupplierViewModel> suppliers = this._supplierService.GetSuppliers(chemicalIdAndProviceIdRequestToService, language);
            ViewBag.Suppliers = suppliers;
            // The name comes from a second service call on the same id and language, separate from
            // the manual itself.
            ViewBag.Name = _chemicalDrugsManualService.GetChemicalDrugsManualName(new ChemicalNameRequestToService(id), language);
            return View(chemicalDrugsManual);
        }

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Index2005(string language, string id)
        {
            ChemicalDrugsManualViewModel chemicalDrugsManual = _chemicalDrugsManualService.GetChemicalDrugsManualFrom2005(new ChemicalNameRequestToService(id), language);
            if (chemicalDrugsManual == null) return View("NotSupportGobalization");
            ChemicalIdAndProviceIdRequestToService chemicalIdAndProviceIdRequestToService = new ChemicalIdAndProviceIdRequestToService();
            chemicalIdAndProviceIdRequestToService.ChemicalId = chemicalDrugsManual.CBNumber;
            chemicalIdAndProviceIdRequestToService.ProviceId = 1008;
            IList<SupplierViewModel> suppliers = this._supplierService.GetSuppliers(chemicalIdAndProviceIdRequestToService, language);
            ViewBag.Suppliers = suppliers;
            ViewBag.Id = id;
            return View(chemicalDrugsManual);
        }
    }
}
