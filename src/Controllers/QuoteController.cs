/*
 * Serves Chinese-only quote pages for chemicals: a list of quotes for one chemical and the detail
 * of a single quote, both read from the injected quote service. When the service returns nothing,
 * each action renders the NotSupportGobalization view instead of an empty page.
 */
using System.Web.Mvc;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    [HandleError]
    [NoOverWriteAttibute]
    public class QuoteController : Controller
    {
        private readonly IChemicalQuoteService _service;
        public QuoteController(IChemicalQuoteService service)
        {
            _service = service;
        }

        [SupportGobalization(Culture = "^zh-cn$")]
        public ActionResult Index(string language, string id)
        {
            var model = _service.GetChemicalQuote(language, new ChemicalIdRequestToService(id));
            // For the list, an empty result means no quotes.
            if (model.Count == 0)
            {
                return View("NotSupportGobalization");
            }
            return View(model);
        }

        [SupportGobalization(Culture = "^zh-cn$")]
        public ActionResult Detail(string language, int id)
        {
            // This call passes a quote id rather than a chemical id, and a null result means the
            // quote was not found.
            var model = _service.GetChemicalQuote(language, new ChemicalQuoteIdRequestToService(id));
            if (model == null)
            {
                return View("NotSupportGobalization");
            }
            return View(model);
        }
    }
}
