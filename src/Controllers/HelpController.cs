/*
 * Serves two static help views, RiskAndSafety and nfpa; neither reads its language parameter, and
 * only nfpa carries the SupportGobalization attribute.
 */
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.WebBase;
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    [NoOverWriteAttibute]
    public class HelpController : Controller
    {
        public ActionResult RiskAndSafety(string language)
        {
            return View();
        }

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult nfpa(string language)
        {
            return View();
        }
    }
}
