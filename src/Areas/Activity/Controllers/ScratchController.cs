/*
 * Runs a WeChat scratch-card activity. Index collects the visitor's draw status, recent winners
 * and own prizes into ViewBag. StartScratch draws and returns the award id as plain text, and
 * ShareSuccess reports a completed share. The two ReceivePrize actions list prizes and then claim
 * them. Every action identifies the visitor by OpenId and leaves the activity rules to
 * IActivityService.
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
    public class ScratchController : ActivityBaseController
    {
        private readonly IActivityService _activityService;

        //分享链接
        private readonly string shareLink = "https://mp.weixin.qq.com/s/dOSpabT4ZL64XOXfScVETA";

        public ScratchController(IActivityService activityService)
        {
            _activityService = activityService;
        }

        // GET: Activity/Scratch
        public ActionResult Index(int share = 0)
        {
            // share=1 redirects to the share article before any WeChat check, so it works outside
            // WeChat too; the subscription is then tested before the OpenId, the reverse of the
            // Expo pages.
            if (share == 1)
            {
                return Redirect(shareLink);
            }
            else if (wxuser == null || wxuser.subscribe == 0)
            {
                return Redirect("/Activity/Subscribe");
            }
            else if (string.IsNullOrEmpty(OpenId))
            {
                return Content(System.IO.File.ReadAllText(Server.MapPath("~/Error500.html")).Replace("$Html$", "请在微信中打开"));
            }
            else
            {
                #region 获取基本数据
                //是否已经参与抽奖
                int scratchCount = 0;
                // The returned flag becomes IsShare and scratchCount is filled through ref; it
                // starts at 0 so the view still gets a number if the service leaves it unchanged.
                bool isShare = _activityService.ValidScratch(OpenId, ref scratchCount);

                //获奖名单
                IList<WeiXinActivityScratchPrizeViewModel> prizeuser = _activityService.GetScratchPrizeWeiXinUser(1, 5);

                //我的奖品
                IList<int> myprize = _activityService.GetMyPrize(OpenId);

                ViewBag.IsShare = isShare;
                ViewBag.ScratchCount = scratchCount;
                ViewBag.PrizeUser = prizeuser;
                ViewBag.MyPrize = myprize;
                #endregion
            }

            return View();
        }

        /// <summary>
        /// 开始抽奖
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ActionResult StartScratch()
        {
            // The award id is returned as raw text content, not JSON.
            int awardId = _activityService.StartScratchPrize(OpenId);
            return Content(awardId.ToString());
        }

        /// <summary>
        /// 分享成功，增加抽奖机会
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ActionResult ShareSuccess()
        {
            _activityService.ScratchShareSuccess(OpenId);
            return Content("success");
        }

        /// <summary>
        /// 领取记录查询
        /// </summary>
        /// <returns></returns>
        public ActionResult ReceivePrize()
        {
            // The GET and POST actions share the name ReceivePrize; the HttpPost attribute routes
            // posts to the claiming overload.
            IList<Tuple<int, int, string>> list = _activityService.GetReceivePrize(OpenId);
            return View(list);
        }

        /// <summary>
        /// 领取奖励
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ActionResult ReceivePrize(string ids)
        {
            // ids is passed on exactly as posted, so the service alone decides how it is parsed.
            _activityService.ReceivePrize(ids, OpenId);
            return Content("success");
        }

        /// <summary>
        /// 活动规则
        /// </summary>
        /// <returns></returns>
        public ActionResult Rule()
        {
            return View();
        }
    }
}
