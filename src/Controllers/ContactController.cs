/*
 * Renders the contact page in the requested language, choosing the English view for en-us and
 * setting an AMP link for it.
 */
using Com.ZenmeTro.M.WebStore.WebBase;
using System;
using System.Web;
using System.Web.Mvc;
using System.Text.RegularExpressions;
using Com.ZenmeTro.M.WebStore.App_Start;

namespace Com.ZenmeTro.M.WebStore.Controllers {
    [HandleError]
    [NoOverWriteAttibute]
    public class ContactController : Controller {

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Index(string language) {
            string viewName = "Index";
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase)) {
                viewName += ".EN-US";
            }
            // Unlike the case-insensitive regex above, this comparison is exact, so only lowercase
            // en-us sets AmpHtmlHref, built from the current path and query.
            if (language == "en-us") {
                ViewBag.AmpHtmlHref = "https://amp.zenmetro.example" + Request.Url.PathAndQuery;
            }
            return View(viewName);
        }
    }
}
