/*
 * Renders the default error view; the language parameter is bound from the request but never read
 * by the action.
 */
using System;
using System.Web.Mvc;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.M.WebStore.App_Start;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    [NoOverWriteAttibute]
    public class ErrorController : Controller
    {
        //
        // GET: /Error/
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Index(string language)
        {
            return View();
        }
    }
}
