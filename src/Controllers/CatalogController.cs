/*
 * Serves a chemical catalog page. One MVC action looks up the catalog entry, its news and its
 * supply listings for an id and language through three injected services. It passes the catalog as
 * the view model and the other two through ViewBag.
 */
using System.Web.Mvc;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.M.WebStore.App_Start;
using System.Web.UI;
using Com.ZenmeTro.M.WebStore.WebBase;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    [HandleError]
    [NoOverWriteAttibute]
    public class CatalogController : Controller
    {
        private readonly IChemialCatalogService _chemicalCatalogService;
        private readonly IChemicalNewsService _chemicalNewsService;
        private readonly IChemicalSupplyService _chemicalSupplyService;

        public CatalogController(IChemialCatalogService chemicalCatalogService, IChemicalNewsService chemicalNewsService, IChemicalSupplyService chemicalSupplyService)
        {
            _chemicalCatalogService = chemicalCatalogService;
            _chemicalNewsService = chemicalNewsService;
            _chemicalSupplyService = chemicalSupplyService;
        }

        /// <summary>
        /// Output is cached under the "OneDay" profile, with a separate copy per language and id
        /// pair, so a cached hit skips all three service calls.
        /// </summary>
        [OutputCache(CacheProfile = "OneDay", VaryByParam = "language;id")]
        [SupportGobalization(Culture = "^zh-cn$")]
        public ActionResult Index(string language,int id)
        {
            // Each service gets its own request object built from the same id.
            var viewModel = _chemicalCatalogService.GetChemicalCatalog(new ChemicalCatalogIdRequestToService(id), language);
            var news = _chemicalNewsService.GetChemicalNews(new ChemicalCatalogIdRequestToService(id), language);
            var supply = _chemicalSupplyService.GetChemicalsForSupply(new ChemicalCatalogIdRequestToService(id), language);
            // Only the catalog is the typed model; news and supply reach the view as ViewBag
            // entries under these names.
            ViewBag.ChemicalNews = news;
            ViewBag.ChemicalSupplys = supply;
            return View(viewModel);
        }

    }
}
