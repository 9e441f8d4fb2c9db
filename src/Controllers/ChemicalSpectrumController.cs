/*
 * Serves a chemical spectrum page. It picks a view name from the language, loads the spectrum for
 * the id through the spectrum service, and returns the NotSupportGobalization view when nothing
 * comes back. Otherwise the loaded record's ChemicalId drives two more lookups, one for related
 * spectrums and one for suppliers. Both lists reach the view through ViewBag, alongside the
 * spectrum model.
 */
using Com.ZenmeTro.Service.ViewModels;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.M.WebStore.WebBase;
using System.Text.RegularExpressions;
using Com.ZenmeTro.M.WebStore.App_Start;

namespace Com.ZenmeTro.M.WebStore.Controllers {
    [NoOverWriteAttibute]
    public class ChemicalSpectrumController : Controller {

        /// <summary>
        /// Injected through the constructor and kept for the controller's life; this service
        /// supplies both the main record and the related list.
        /// </summary>
        private readonly IChemicalSpectrumService _chemicalSpectrumService;
        private readonly ISupplierService _supplierService;

        public ChemicalSpectrumController(IChemicalSpectrumService chemicalSpectrumService, ISupplierService supplierService) {
            this._chemicalSpectrumService = chemicalSpectrumService;
            this._supplierService = supplierService;
        }

        /// <summary>
        /// 图谱首页
        /// </summary>
        /// <param name="language"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Index(string language, string id) {
            string viewName = "Index";
            // The match ignores case, so "EN-US" and "en-us" both select the Index.EN-US view,
            // while any other language keeps Index.
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase)) {
                viewName += ".EN-US";
            }
            ChemicalSpectrumViewModel chemicalSpectrumViewModel = _chemicalSpectrumService.GetChemicalSpectrums(new ChemicalSpectrumRequestToService(id), language);
            // A null result must return here, because the lookups below read its ChemicalId.
            if (chemicalSpectrumViewModel == null) {
                return base.View("NotSupportGobalization");
            }
            IList<ChemicalSpectrumViewModel> relatedChemicalSpectrums = _chemicalSpectrumService.GetRelatedChemicalSpectrums(new ChemicalIdRequestToService(chemicalSpectrumViewModel.ChemicalId), language);
            ViewBag.Related = relatedChemicalSpectrums;
            // The supplier query is keyed by the spectrum's ChemicalId, not the request id, with a
            // fixed ProviceId of 1008.
            ChemicalIdAndProviceIdRequestToService chemicalIdAndProviceIdRequestToService = new ChemicalIdAndProviceIdRequestToService();
            chemicalIdAndProviceIdRequestToService.ChemicalId = chemicalSpectrumViewModel.ChemicalId;
            chemicalIdAndProviceIdRequestToService.ProviceId = 1008;
            IList<SupplierViewModel> suppliers = _supplierService.GetSuppliers(chemicalIdAndProviceIdRequestToService, language);
            ViewBag.Suppliers = suppliers;
            return base.View(viewName, chemicalSpectrumViewModel);
        }
    }
}
