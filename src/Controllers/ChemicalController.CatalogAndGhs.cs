/*
 * Serves the chemical catalog pages, the GHS hazard and precautionary code pages, and a redirect
 * from a chemical id to a stored URL. Each action fetches data through the controller's catalog,
 * chemical or MSDS service fields, puts the supporting data in ViewBag and renders a view. The
 * page views read values from both the model and ViewBag.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using Com.ZenmeTro.Service;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;
using System.Web;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.M.WebStore.App_Start;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    public partial class ChemicalController : Com.ZenmeTro.M.WebStore.WebBase.BaseController
    {
        #region Catalog

        /// <summary>
        /// The anchored pattern matches exactly one of five lowercase culture codes and nothing
        /// longer.
        /// </summary>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult ProductCatalog_JP(string language)
        {
            // Two service calls are made: the bare roots go to ViewBag, while the model is the
            // combined root-and-child tree.
            IList<ChemialCatalogViewModel> roots = _chemialCatalogService.GetChemicalCatalogRootJP();

            ViewBag.Roots = roots;
        
            return View(_chemialCatalogService.GetChemicalCatalogRootAndChildJP());
        }

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult ProductCatalog_Child_EN(string language, int id, int page = 1)
        {
            ChemialCatalogViewModel node = _chemialCatalogService.GetChemicalCatalogNodeEN(id);

            IList<ChemialCatalogViewModel> catalogPaths = _chemialCatalogService.GetChemicalCatalogPathFromENCatalog(id);
            // The same PagerSetting instance is passed to the chemicals query and stored in
            // ViewBag, so the view's pager sees the settings the query ran with.
            PagerSetting pagerSetting = new PagerSetting(page, 100);
            IList<ChemicalViewModel> chemicals = _chemialCatalogService.GetChemicalsFromENCatalog(id, pagerSetting);
            ViewBag.CatalogPaths = catalogPaths;
            ViewBag.PagerSetting = pagerSetting;

            ViewBag.Chemicals = chemicals;
            // Only the EN action exposes id in ViewBag; the JP view receives the node, path, pager
            // and chemicals but no id.
            ViewBag.id = id;
            return View(node);
        }

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult ProductCatalog_Child_JP(string language, int id, int page = 1)
        {
            ChemialCatalogViewModel node = _chemialCatalogService.GetChemicalCatalogNodeJP(id);

            IList<ChemialCatalogViewModel> catalogPaths = _chemialCatalogService.GetChemicalCatalogPathFromJPCatalog(id);
            PagerSetting pagerSetting = new PagerSetting(page, 100);
            IList<ChemicalViewModel> chemicals = _chemialCatalogService.GetChemicalsFromJPCatalog(id, pagerSetting);
            ViewBag.CatalogPaths = catalogPaths;
            ViewBag.PagerSetting = pagerSetting;
            ViewBag.Chemicals = chemicals;
            return View(node);
        }
        #endregion

        #region GHS HCODE PCODE
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult ProductGHSHCodeEN(string id)
        {
            string viewName = "ProductHCode_EN";
            ViewBag.Chemical = _chemicalService.GetChemical(new ChemicalIdRequestToService(id), "");
            // The last argument picks the code set: "HCode" here, "PCode" in the next action,
            // which is otherwise identical. The client's IP address is passed along.
            ViewBag.PHCode = _msdsService.GetGHSPHCode(new ChemicalIdRequestToService(id), "", Request.UserHostAddress, "HCode");
            // Symbol type "C" and culture "en-us" are fixed, whatever the language route value.
            ViewBag.CASURL = _chemicalService.GetCasDBUrl(new ChemicalIdRequestToService(id) { SymbolType = "C" }, "en-us");

            return View(viewName);
        }
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult ProductGHSPCodeEN(string id)
        {
            string viewName = "ProductPCode_EN";
            ViewBag.Chemical = _chemicalService.GetChemical(new ChemicalIdRequestToService(id), "");
            ViewBag.PHCode = _msdsService.GetGHSPHCode(new ChemicalIdRequestToService(id), "", Request.UserHostAddress, "PCode");
            ViewBag.CASURL = _chemicalService.GetCasDBUrl(new ChemicalIdRequestToService(id) { SymbolType = "C" }, "en-us");

            return View(viewName);
        }

        #endregion

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult ReWriteUrl(string id)
        {
            string url = _chemicalService.GetReWriteUrl(id);
            // A null or empty URL sends the visitor to the error page instead.
            if (string.IsNullOrEmpty(url))
            {
                Response.Redirect("/Error/Index");
            }
            else
            {
                Response.Redirect(url);
            }       
            // Response.Redirect(string) ends the response by default, so this return normally only
            // satisfies the compiler.
            return View();
        }
    }
}
