/*
 * Serves chemical safety data sheet pages through one injected service. Index lists chemicals a
 * page at a time, and Detail shows one sheet by id. Both fall back to the NotSupportGobalization
 * view when nothing is found, and both use a ".EN-US" view for en-us in any letter case.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.Utils;
using System.Text.RegularExpressions;
using Com.ZenmeTro.M.WebStore.WebBase;


namespace Com.ZenmeTro.M.WebStore.Controllers
{
    [NoOverWriteAttibute]
    [HandleError]
    public class MsdsController : Controller
    {
        private readonly IMsdsService _msds;

        public MsdsController(IMsdsService msds)
        {
            _msds = msds;
        }

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        [OutputCache(CacheProfile = "OneDay", VaryByParam = "language;id")]
        public ActionResult Index(string language, int id)
        {
            // The id is the paging input; the same pager goes to the service and then to the view
            // through ViewBag.
            var pager = new Infrastructure.Utility.PagerSetting(id);
            IList<Service.ViewModels.ChemicalForMsdsViewModel> result = _msds.GetChemicalsForMsds(language,pager);
            if (result.Count == 0)
            {
                return View("NotSupportGobalization");
            }

            ViewBag.PagerSetting = pager;

            string viewName = "Index";
            // For example, "en-US" renders "Index.EN-US", while "ja-jp" renders "Index".
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
            {
                viewName += ".EN-US";
            }

            return View(viewName, result);
        }

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        [OutputCache(CacheProfile = "OneDay", VaryByParam = "language;id")]
        public ActionResult Detail(string language, string id)
        {
            var result = _msds.GetMsds(new Service.Messages.ChemicalIdRequestToService(id), language);
            // Log fields start as CN and are rewritten for en-us below, so logging happens after
            // that branch.
            LogInfo logInfo = new LogInfo();
            logInfo.Module = "BookScore";
            logInfo.LogType = "4";
            logInfo.TwoModule = "CN";
            logInfo.PageUrl = "MProductMSDSDetail";
            logInfo.CBNumber = Utils.Utils.GetString(id);
            logInfo.IP = Request.UserHostAddress;
            if (null == result)
            {
                // A missing sheet is still logged, always with the CN values.
                MLog.AddLog(logInfo, "");
                return View("NotSupportGobalization");
            }

            string viewName = "Detail";
            if (Regex.IsMatch(language, "^en-us$", RegexOptions.IgnoreCase))
            {
                viewName += ".EN-US";
                logInfo.TwoModule = "EN";
                logInfo.PageUrl = "MProductMSDSDetailEN";
            }
            MLog.AddLog(logInfo, ""); return View(viewName, result);
        }
    }
}
