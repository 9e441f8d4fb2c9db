/*
 * Runs a daily supplier-voting campaign opened inside WeChat, followed by a prize wheel and a
 * prize-claim flow. Each action recomputes a daily vote allowance from the campaign day and
 * compares it with the sum of IsVotes over the supplier list that the activity service returns for
 * the caller's OpenId. Third shows the list and sends users who have used today's votes but not
 * yet spun to WheelOfFortune_Third, whose page posts to WheelOfFortune_ThirdStart. A prize drawn
 * today is then claimed through ThirdPrizeRecieve: levels 4 and 5 are granted directly after
 * sign-in, and other levels go to ThirdPrizeRecieveDelivery and SaveThirdPrizeRecieveDelivery.
 */
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;

namespace Com.ZenmeTro.M.WebStore.Areas.Activity.Controllers
{
    /// <summary>
    /// Every action reads OpenId, UserName, wxuser and MemberService from the base controller, so
    /// the user's WeChat identity must already be set up before any rule below runs.
    /// </summary>
    public class SelectionController : Com.ZenmeTro.M.WebStore.WebBase.ActivityBaseController
    {
        private readonly IAccountService _accountService;
        #region 供应商优选 
        /// <summary>
        /// Campaign number passed to every GetSupplierOfSelection_Third call, so all actions read
        /// vote counts for the same campaign.
        /// </summary>
        private readonly string ActivityNumber_Third = "201801"; //第三期

        /// <summary>
        /// Midnight of campaign day 1; each action counts the campaign day from this value.
        /// </summary>
        private readonly DateTime beginTime_Third = new DateTime(2018, 12, 24);

        /// <summary>
        /// Cut-off for the campaign; Third and Third_Vote stop voting after it, but the wheel and
        /// claim actions do not check it.
        /// </summary>
        private readonly DateTime endTime_Third = new DateTime(2018, 12, 28, 17, 30, 0);
        #endregion
         private readonly string shareLink = "http://mp.weixin.qq.com/s/LYrPod3svde7nA__B6sh_Q";

        private readonly IActivityService _activityService;

        /// <summary>
        /// Both services are supplied through the constructor, so this controller depends on the
        /// MVC dependency resolver being set up to provide them.
        /// </summary>
        public SelectionController(IAccountService accountService, IActivityService activityService)
        {
            this._accountService = accountService;
            this._activityService = activityService;
        }
        #region 供应商优选

        /// <summary>
        /// 第三期供应商优选
        /// </summary>
        /// <returns></returns>
        public ActionResult Third(bool NumVoteSort = false)
        {

            // Without an OpenId the page was not opened through WeChat, so the error page template
            // is returned with its $Html$ placeholder replaced by a prompt to open it in WeChat.
            if (string.IsNullOrEmpty(this.OpenId))
            {
                return Content(System.IO.File.ReadAllText(Server.MapPath("~/Error500.html")).Replace("$Html$", "请在微信中打开"));
            }
            // Only users whose subscribe flag is 1 may vote; a null wxuser or any other flag value
            // sends them to the subscribe page.
            if (wxuser == null || wxuser.subscribe != 1)
            {
                return Redirect("/Activity/Subscribe");
            }
            // If the user is not signed in but the OpenId is linked to a member with a user name,
            // that member is signed in silently, so later votes and prize grants can record a user
            // name.
            if (String.IsNullOrEmpty(UserName))
            {
                if (!String.IsNullOrEmpty(OpenId))
                {
                    var member = MemberService.GetMemberInfoByOpenId(OpenId);
                    if (member != null && !String.IsNullOrEmpty(member.UserName))
                    {
                        ReSetLogin(member.UserName);
                    }
                }
            }
            // The service is called with the OpenId, and each row's IsVotes is summed below as
            // this user's votes, so the list is specific to the caller.
            var model = this._activityService.GetSupplierOfSelection_Third(keyword: "", activityNumber: ActivityNumber_Third, openid: this.OpenId);
            // Sorting happens here in memory on the result that was already loaded; without the
            // flag the service's own order is kept.
            if (NumVoteSort)
            {
                model = model.OrderByDescending(o => o.NumberOfVotes).ToList();
            }
            var users = model.Sum(o => o.IsVotes);
            // True when this OpenId has already spun the wheel today; the redirect below needs it
            // so that a user who has spun is not sent back to the wheel.
            var fortune = this._activityService.WheelOfFortune_ThirdAlreadyToday(this.OpenId);//是否已经转过奖了
            var now = System.DateTime.Today;
            // Daily allowance: 6 votes, cut to 3 on campaign days 1 and 2, and 0 before the start
            // or after the end.
            int maxUsers = 6;
            bool canVote = true;
            // Today is midnight, so this check only becomes true on a day after the one that holds
            // the end time.
            if (now > endTime_Third)
            {
                maxUsers = 0; //活动结束
            }
            else
            {
                // Whole days since the start, plus one; on the start date this gives 1, on the day
                // before it gives 0, and two days after it gives 3, so the allowance is 6.
                int day = (int)(now - beginTime_Third).TotalDays + 1; //活动当前第几天
                if (day <= 0)
                {
                    maxUsers = 0; //活动未开始
                }
                else if (day <= 2)
                {
                    maxUsers = 3;
                }
                // A user who has reached today's allowance cannot vote again; if they have not
                // spun today they are sent straight to the wheel and never see the list.
                if (maxUsers > 0 && users >= maxUsers)
                {
                    canVote = false; //明天继续
                    if (!fortune) //未转过奖  
                        return Redirect("/Activity/Selection/WheelOfFortune_Third");   //去转幸运转盘
                }
            }
            // Covers the not-started and ended cases, where maxUsers is 0 and the check above was
            // skipped.
            if (maxUsers <= 0)
                canVote = false;
            var products = this._activityService.GetMyPrize(this.OpenId, 2);// 第三期我的奖品
            WeiXinActivityScratchPrizeViewModel PrizeEntity = null;
            // A prize counts as today's when the year-month-day text of ExtractTime equals today's
            // date text.
            if (products != null)
                PrizeEntity = products.FirstOrDefault(o => o.ExtractTime.ToString("yyyy-MM-dd") == DateTime.Now.ToString("yyyy-MM-dd"));
            ViewBag.canVote = canVote;
            ViewBag.IsVotes = users;
            ViewBag.voteNum = maxUsers;
            ViewBag.IsExtract = fortune;
            ViewBag.Prize = PrizeEntity;
            ViewBag.NumVoteSort = NumVoteSort;
            // HasSort is true when the NumVoteSort parameter was sent in the request at all, even
            // as false, so the view can tell whether the user picked a sort.
            ViewBag.HasSort = string.IsNullOrEmpty(Request["NumVoteSort"]) ? false : true;
            ViewBag.BeginTime_Third = beginTime_Third;//活动开始时间
            ViewBag.EndTime_Third = endTime_Third;//活动结束时间

            return View(model);
        }

        /// <summary>
        /// 第三期投票
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult Third_Vote(long id)
        {
            // This uses the current time, so voting stops at the exact end time, unlike Third,
            // which compares against today's midnight.
            if (System.DateTime.Now > endTime_Third)
                return Content("活动已结束");
            var model = this._activityService.GetSupplierOfSelection_Third(keyword: "", activityNumber: ActivityNumber_Third, openid: this.OpenId);
            var users = model.Sum(o => o.IsVotes);
            var now = System.DateTime.Today;
            // Same day count as in Third: day 0 or below means the campaign has not started, and
            // days 1 and 2 allow 3 votes.
            int day = (int)(now - beginTime_Third).TotalDays + 1; //活动当前第几天
            if (day <= 0)
                return Content("活动未开始");
            int maxUsers = 6;
            if (day <= 2)
            {
                maxUsers = 3;
            }
            bool canVote = true;
            // The allowance is checked against votes that are already stored, so the vote sent
            // with this request is not counted yet.
            if (users >= maxUsers)
            {
                canVote = false;
            }
            if (!canVote)
                return Content("今日票数已投完,明天继续");
            // The supplier id is sent as a string together with the client IP, user name and
            // OpenId; the result code chooses the reply text.
            int result = this._activityService.VoteSupplierOfSelection_Third(supplierId: id.ToString(), ip: Request.UserHostAddress, userName: this.UserName, openId: OpenId);
            // The page script reads the plain-text reply: "success" for 1, a suspected
            // vote-rigging message for 2, and "fail" for any other code.
            if (result == 1)
            {
                return Content("success");
            }
            else if (result == 2)
            {
                return Content("检测到该供应商存在恶意刷票嫌疑，请稍后再试");
            }
            else
                return Content("fail");
        }

        /// <summary>
        /// “幸运转盘”玩法
        /// </summary>
        /// <returns></returns>
        public ActionResult WheelOfFortune_Third()
        {
            // Here only a subscribe value of 0 is turned away, while Third turns away any value
            // other than 1.
            if (wxuser == null || wxuser.subscribe == 0)
            {
                return Redirect("/Activity/Subscribe");
            }
            if (string.IsNullOrEmpty(this.OpenId))
            {
                return Content(System.IO.File.ReadAllText(Server.MapPath("~/Error500.html")).Replace("$Html$", "请在微信中打开"));
            }
            //这里要校验是否投够票数，没有投够的话跳“供应商优选”                
            var model = this._activityService.GetSupplierOfSelection_Third(keyword: "", activityNumber: ActivityNumber_Third, openid: this.OpenId);
            var users = model.Sum(o => o.IsVotes);
            var now = System.DateTime.Today;
            int day = (int)(now - beginTime_Third).TotalDays + 1; //活动当前第几天
            int maxUsers = 6;
            // No start or end check is made here, so before the start the day is 0 or below and
            // the allowance stays at 3.
            if (day <= 2)
            {
                maxUsers = 3;
            }
            bool canVote = true;
            if (users >= maxUsers)
            {
                canVote = false;
            }
            // The wheel page is only shown after today's allowance is used up; otherwise the user
            // goes back to vote.
            if (canVote)
            {
                return Redirect("/Activity/Selection/Third"); //去投票
            }
            // 获奖名单    
            var enty = this._activityService.GetScratchPrizeWeiXinUser(2, 10);
            //验证是否已经玩过    
            var fortune = this._activityService.WheelOfFortune_ThirdAlreadyToday(this.OpenId);

            //判断是否已经领取了奖品 
            var products = this._activityService.GetMyPrize(this.OpenId, 2);// 第三期我的奖品
            WeiXinActivityScratchPrizeViewModel PrizeEntity = null;
            if (products != null)
                PrizeEntity = products.FirstOrDefault(o => o.ExtractTime.ToString("yyyy-MM-dd") == DateTime.Now.ToString("yyyy-MM-dd"));
            // A prize from today that has already been received sends the user back to the voting
            // page instead of the wheel.
            if (PrizeEntity != null && PrizeEntity.Receive) //判断是否已经领取了奖品 
                return Redirect("/Activity/Selection/Third");
            ViewBag.PrizeUser = enty;
            ViewBag.IsExtract = fortune;
            ViewBag.UserName = UserName;
            ViewBag.MyPrize = PrizeEntity;
            return View();
        }
        /// <summary>
        /// 幸运转盘启动服务 
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ActionResult WheelOfFortune_ThirdStart()
        {

            // Runs the same subscribe, OpenId and allowance checks as WheelOfFortune_Third, so
            // posting here directly cannot skip the voting step.
            if (wxuser == null || wxuser.subscribe == 0)
            {
                return Redirect("/Activity/Subscribe");
            }
            if (string.IsNullOrEmpty(this.OpenId))
            {
                return Content(System.IO.File.ReadAllText(Server.MapPath("~/Error500.html")).Replace("$Html$", "请在微信中打开"));
            }
            //这里要校验是否投够票数，没有投够的话跳“供应商优选”                
            var model = this._activityService.GetSupplierOfSelection_Third(keyword: "", activityNumber: ActivityNumber_Third, openid: this.OpenId);
            var users = model.Sum(o => o.IsVotes);
            var now = System.DateTime.Today;
            int day = (int)(now - beginTime_Third).TotalDays + 1; //活动当前第几天
            int maxUsers = 6;
            if (day <= 2)
            {
                maxUsers = 3;
            }
            bool canVote = true;
            if (users >= maxUsers)
            {
                canVote = false;
            }
            if (canVote)
            {
                return Redirect("/Activity/Selection/Third"); //去投票
            }

            var fortune = this._activityService.WheelOfFortune_ThirdAlreadyToday(this.OpenId);
            // Allows one spin per day: if this OpenId has already spun today, no new draw is made.
            if (fortune)
                return Redirect("/Activity/Selection/Third");
            // The service's draw result is serialized to JSON as it is and returned for the wheel
            // page script to read.
            var response = this._activityService.WheelOfFortune_ThirdStart(this.OpenId);
            return Content(Newtonsoft.Json.JsonConvert.SerializeObject(response));
        }

        /// <summary>
        /// 领取奖品
        /// </summary>
        /// <returns></returns>
        public ActionResult ThirdPrizeRecieve()
        {
            var products = this._activityService.GetMyPrize(this.OpenId, 2);// 第三期我的奖品
            // Only an unreceived prize drawn today qualifies; products is used without a null
            // check here.
            var PrizeEntity = products.FirstOrDefault(o => o.ExtractTime.ToString("yyyy-MM-dd") == DateTime.Now.ToString("yyyy-MM-dd") && !o.Receive);
            if (PrizeEntity == null || PrizeEntity.Receive) //判断是否已经领取了奖品 
                return Redirect("/Activity/Selection/WheelOfFortune_Third");
            String reurl = Request.Url.AbsoluteUri;
            // Levels 4 and 5 are granted to the member account, so a signed-in user name is needed
            // first, and after sign-in the user comes back to this same URL.
            if (PrizeEntity.Level == 4)
            {
                if (String.IsNullOrEmpty(UserName))
                {
                    return Redirect("/Activity/Sign?ReturnUrl=" + HttpUtility.UrlEncode(reurl));
                }
                else
                {
                    this._activityService.WheelOfFortune_GrantCoupon(UserName, PrizeEntity.PrizeID);
                }
            }
            else if (PrizeEntity.Level == 5)
            {

                if (String.IsNullOrEmpty(UserName))
                {
                    return Redirect("/Activity/Sign?ReturnUrl=" + HttpUtility.UrlEncode(reurl));
                }
                else
                {
                    this._activityService.WheelOfFortune_GrantCoin(UserName, PrizeEntity.PrizeID);
                }
            }
            else
            {
                // All other levels need a delivery address, so the user is sent to the form; the
                // prize is not changed here.
                return Redirect("/Activity/Selection/ThirdPrizeRecieveDelivery");
            }
            return Redirect("/Activity/Selection/ThirdPrizeRecieveSuccess");
        }

        /// <summary>
        /// 领取成功 
        /// </summary>
        /// <returns></returns>
        public ActionResult ThirdPrizeRecieveSuccess()
        {
            var products = this._activityService.GetMyPrize(this.OpenId, 2);// 第三期我的奖品
            // This lookup does not filter on Receive, so after a grant the prize that was just
            // received is still found and shown.
            var PrizeEntity = products.FirstOrDefault(o => o.ExtractTime.ToString("yyyy-MM-dd") == DateTime.Now.ToString("yyyy-MM-dd"));
            if (PrizeEntity is null)
                return Redirect("/Activity/Selection/Third");
            ViewBag.Prize = PrizeEntity;
            return View();
        }

        /// <summary>
        /// 领取奖品填写物流信息的页面
        /// </summary>
        /// <returns></returns>
        public ActionResult ThirdPrizeRecieveDelivery()
        {
            var products = this._activityService.GetMyPrize(this.OpenId, 2);// 第三期我的奖品
            // This action and SaveThirdPrizeRecieveDelivery pick the prize with the same rule:
            // drawn today, not yet received, and not level 4 or 5.
            if (products == null)
            {
                return Redirect("/Activity/Selection/WheelOfFortune_Third");
            }
            // The FirstOrDefault condition already excludes received prizes, so the Receive branch
            // below is only reached if that condition is changed.
            var PrizeEntity = products.FirstOrDefault(o => o.ExtractTime.ToString("yyyy-MM-dd") == DateTime.Now.ToString("yyyy-MM-dd") && !o.Receive);
            if (PrizeEntity is null) //判断是否有未领取奖品 
            {
                return Redirect("/Activity/Selection/WheelOfFortune_Third");
            }
            else if (PrizeEntity.Receive)
            {
                return Redirect("/Activity/Selection/WheelOfFortune_Third");
            }
            else if (PrizeEntity.Level == 4 || PrizeEntity.Level == 5)
            {
                return Redirect("/Activity/Selection/WheelOfFortune_Third");
            }
            ViewBag.Prize = PrizeEntity;
            return View();
        }

        /// <summary>
        /// 领取奖品填写物流信息服务接口
        /// </summary>
        /// <returns></returns>
        public ActionResult SaveThirdPrizeRecieveDelivery(string Contact, string Mobile, string Address)
        {
            var products = this._activityService.GetMyPrize(this.OpenId, 2);// 第三期我的奖品
            var PrizeEntity = products.FirstOrDefault(o => o.ExtractTime.ToString("yyyy-MM-dd") == DateTime.Now.ToString("yyyy-MM-dd") && !o.Receive);
            // Levels 4 and 5 are rejected, so a delivery address can only be saved for prizes that
            // are shipped.
            if (PrizeEntity == null || PrizeEntity.Level == 4 || PrizeEntity.Level == 5)
            {
                return Content("领取信息错误");
            }
            else if (PrizeEntity.Receive)
            {
                return Content("您已填写过领取信息");
            }
            else
            {
                // The contact, mobile and address are sent to the service exactly as received,
                // with no checks in this method.
                this._activityService.SaveRecievePrizeDeliveryInfo(PrizeEntity.PrizeID, Contact, Mobile, Address);
            }
            return Content("success");
        }
        #endregion

        #region 分享接口

        /// <summary>
        /// 第三期供应商优选投票活动---分享
        /// </summary>
        /// <returns></returns>
        public ActionResult Third_Vote_Share()
        {
            // Sends the user to a fixed WeChat article page as the share target for this campaign.
            return Redirect("https://mp.weixin.qq.com/s/ey6CZmAf7kYvYnaatGrUiA");
        }


        #endregion

    }
}
