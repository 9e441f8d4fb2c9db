/*
 * Serves the WeChat pages of an expo activity. A visitor who opens Index with a supplier code
 * inside the fixed begin–end window has that scan recorded. If the service accepts the scan, the
 * visitor also gets a scratch-lottery draw, and the prize becomes the view model. Index and
 * RecievePrize share the same gate and pick a view named after the year. Both pass the constant 3
 * with the visitor's OpenId on each service call.
 */
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Utility;
using Com.ZenmeTro.Infrastructure.Enum;
using Com.ZenmeTro.M.WebStore.WebBase;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.IO;

namespace Com.ZenmeTro.M.WebStore.Areas.Activity.Controllers
{
    public class ExpoController : ActivityBaseController
    {
        private readonly IActivityService _activityService;

        /// <summary>
        /// The window is in server local time, because Index compares it with DateTime.Now to set
        /// the page state; begin is also handed to the view.
        /// </summary>
        readonly DateTime begin = new DateTime(2019, 6, 18, 9, 0, 0);
        readonly DateTime end = new DateTime(2019, 6, 20, 12, 0, 0);

        public ExpoController(IActivityService activityService)
        {
            _activityService = activityService;
        }

        // GET: Activity/Expo
        public ActionResult Index(int year = 2019, string sc = "")
        {
            // Gate order: without an OpenId the page was not opened in WeChat, so the error page
            // text gets a message asking to open it there; the subscription is checked only once
            // an OpenId exists.
            if (string.IsNullOrEmpty(OpenId))
            {
                return Content(System.IO.File.ReadAllText(Server.MapPath("~/Error500.html")).Replace("$Html$", "请在微信中打开"));
            }
            else if (wxuser == null || wxuser.subscribe == 0)
            {
                return Redirect("/Activity/Subscribe");
            }
            else if (year == 2019)
            {
                bool scanRQCodeSucc = false;
                WeiXinActivityScratchPrizeViewModel scratchPrize = null;
                DateTime now = DateTime.Now;
                // Page state for the view is 0 inside the window, 1 before begin and 2 after end;
                // for example, a request after end still lists scans and prizes but records
                // nothing.
                int state = 0;

                if (now < begin)
                {
                    state = 1;
                }
                else if (now > end)
                {
                    state = 2;
                }
                else
                {
                    if (!string.IsNullOrEmpty(sc))
                    {
                        scanRQCodeSucc = _activityService.ScanExpoSupplierRQCode(OpenId, sc, 3);
                    }

                    // A draw needs a scan the service accepted in this same request; otherwise
                    // scratchPrize stays null and the view gets no model.
                    if (scanRQCodeSucc)
                    {
                        scratchPrize = _activityService.ScanExpoSupplierRQCodeStartLottery(OpenId, 3);
                    }
                }

                IList<string> alreadyScanSuppliers = _activityService.AlreadyScanSupplier(OpenId, 3);
                IList<WeiXinActivityScratchPrizeViewModel> myprize = _activityService.GetMyPrizeNoRecieve(OpenId, 3);

                ViewBag.Reward = _activityService.GetWeiXinActivity5ServiceCardRewardRecieve(3, OpenId);
                ViewBag.AlreadyScanSupplier = alreadyScanSuppliers;
                ViewBag.MyPrize = myprize;
                ViewBag.Status = state;
                ViewBag.SC = sc;
                ViewBag.BeginAt = begin;
                ViewBag.R = scanRQCodeSucc;
                return View("Index_" + year.ToString(), scratchPrize);
            }

            // Any year other than 2019 gets the action's default view with no ViewBag data.
            return View();
        }

        /// <summary>
        /// 领奖
        /// </summary>
        /// <returns></returns>
        public ActionResult RecievePrize(int year = 2019)
        {
            if (string.IsNullOrEmpty(OpenId))
            {
                return Content(System.IO.File.ReadAllText(Server.MapPath("~/Error500.html")).Replace("$Html$", "请在微信中打开"));
            }
            else if (wxuser == null || wxuser.subscribe == 0)
            {
                return Redirect("/Activity/Subscribe");
            }
            else if (year == 2019)
            {
                ViewBag.Reward = _activityService.GetWeiXinActivity5ServiceCardRewardRecieve(3, OpenId);
                return View("RecievePrize_" + year.ToString());
            }

            return View();
        }

        /// <summary>
        /// 领取全部福卡
        /// </summary>
        /// <param name="activityId"></param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult RecievePrizeAll(int activityId)
        {
            // The activity id here comes from the posted form rather than the constant used by
            // Index.
            _activityService.RecievePrizeAll(OpenId, activityId);
            return Content("success");
        }
    }
}
