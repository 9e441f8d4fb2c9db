/*
 * Sends the browser to a supplier's price page for a reagent id, using the URL from the supplier
 * service. The action writes the redirect straight to the response and returns no result.
 */
using System.Web.Mvc;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    [HandleError]
    [NoOverWriteAttibute]
    public class RedirectController : Controller
    {
        private ISupplierService _supplierService;
        public RedirectController(ISupplierService supplierService)
        {
            _supplierService = supplierService;
        }

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public void PriceReagent(string language, string id)
        {
            var url = _supplierService.GetSupplierUrlForPriceReagent(id);
            Response.Redirect(url);
        }
    }
}
