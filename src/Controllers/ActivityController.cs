/*
 * Runs a WeChat activity where users who follow the account can view and vote for suppliers,
 * register with a mobile number and SMS code, and take part in a lucky draw over the selection
 * results. GET pages first need an OpenId and a following wxuser from the base controller, then a
 * logged-in UserName; otherwise they redirect to Subscribe or Sign. Registration calls
 * SendMobileValidateCode first, then Register, which checks and uses up the code through
 * CheckMobileValidateCode, creates the account, logs the user in and binds the OpenId. RunLucker
 * re-checks stored results and marks entries whose users no longer follow as invalid.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.Web.Security;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    public class ActivityController : ActivityBaseController
    {
        private readonly IAccountService _accountService;
        private readonly IActivityService _activityService;
        /// <summary>
        /// Where Vote sends a request that has share=1, before any WeChat or login check runs.
        /// </summary>
        private readonly string shareLink = "http://share.example/activity/vote";

        public ActivityController(IAccountService accountService, IActivityService activityService)
        {
            _accountService = accountService;
            _activityService = activityService;
        }

        /// <summary>
        /// Checks run in a fixed order: share flag, then OpenId, then following status, then login.
        /// Only a request that passes all four reaches the supplier list.
        /// </summary>
        public ActionResult Vote(int share = 0)
        {
            if (share == 1)
            {
                return Redirect(shareLink);
            }
            if (string.IsNullOrEmpty(OpenId))
            {
                // Loads the error page template and puts a message telling the user to open the
                // page in WeChat in place of its $Html$ marker. LuckDraw uses the same check.
                return Content(System.IO.File.ReadAllText(Server.MapPath("~/Error500.html")).Replace("$Html$", "请在微信中打开"));
            }
            if (wxuser == null || wxuser.subscribe != 1)
            {
                return Redirect("/Activity/Subscribe");
            }

            if (string.IsNullOrEmpty(UserName))
            {
                if (!string.IsNullOrEmpty(OpenId))
                {
                    // With no session user, a member already bound to this OpenId is logged back
                    // in without any prompt. Otherwise the user goes to Sign, with the current
                    // absolute URL encoded as ReturnUrl.
                    var member = MemberService.GetMemberInfoByOpenId(OpenId);
                    if (member != null && !string.IsNullOrEmpty(member.UserName))
                        ReSetLogin(member.UserName);
                    else
                    {
                        var uri = Request.Url.AbsoluteUri;
                        return Redirect("/Activity/Sign?ReturnUrl=" + HttpUtility.UrlEncode(uri));
                    }
                }
            }

            var actNum = "201701";

            // Both the user name and the OpenId are passed along with the activity number.
            var suppliers = _activityService.GetSupplierOfSelection(UserName, actNum, OpenId);

            return View(suppliers);
        }


        [HttpPost]
        public ActionResult Vote(string ids)
        {
            // Votes are accepted only before a fixed cutoff time. After it, every request gets
            // code -1.
            if (DateTime.Now < new DateTime(2017,12,30,0,0,0,0)){
                if (!string.IsNullOrEmpty(UserName))
                {
                    // ids holds supplier ids joined by hyphens, and empty parts are dropped. For
                    // example, "3-7-" gives ["3","7"], so two votes are recorded, each with the
                    // client's address.
                    var arr = ids.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var i in arr)
                    {
                        _activityService.VoteSupplierOfSelection(i, Request.UserHostAddress, UserName, OpenId);
                        
                    }
                    return new CommonJsonResult(0, "");

                }
                else
                {
                    return new CommonJsonResult(-1, "未登录");
                }
            }else{
                return new CommonJsonResult(-1, "活动已结束");
            }
        }


        public ActionResult Subscribe()
        {
            // Logs the current user out before showing the follow page. The next Vote request then
            // has no UserName and goes through the OpenId lookup again.
            SignOutBase();
            return View();
        }

        public ActionResult Sign(string ReturnUrl)
        {
            // A logged-in user is sent on only when ReturnUrl is a local URL. Anyone else sees the
            // sign-in view.
            if (!string.IsNullOrEmpty(UserName) && Url.IsLocalUrl(ReturnUrl))
            {
                Response.Redirect(ReturnUrl);
            }
            return View();
        }

        public ActionResult Register()
        {
            return View();
        }

        [HttpPost]
        public ActionResult SendMobileValidateCode(string Mobile)
        {
            var result = new CommonJsonResult(0, "");
            // The length check together with the pattern means a number must be exactly 11
            // characters, starting with 1.
            if (Mobile == null || Mobile.Length != 11)
            {
                return new CommonJsonResult(-1, "手机号错误");
            }
            var req = new Regex("^1[3|4|5|7|8|9][0-9]\\d{4,8}$");
            if (!req.IsMatch(Mobile))
            {
                return new CommonJsonResult(-1, "请输入正确手机号");
            }
            //手机号是否已被使用
            if (RepeaterUserName(Mobile))
            {
                result.Msg = "手机号已被认证注册";
                result.Code = -1;
                return result;
            }

            var random = Tools.GetRandomByLength(6);
            var modal = _accountService.GetMobileValidateCodeViewModel(Mobile);
            if (modal != null && modal.Id > 0)
            {
                // Allows one code per minute for each number. For example, a code stored 20.3
                // seconds ago gives 60-20.3=39.7, which rounds to a 40-second wait.
                if ((DateTime.Now - modal.InputTime).TotalMinutes < 1)
                {
                    result.Msg = "获取验证码次数过多,请" + Convert.ToInt32((60 - (DateTime.Now - modal.InputTime).TotalSeconds)) + "秒后重试";
                    result.Code = -1;
                    return result;
                }

                // A number keeps a single record. Each new code overwrites the old code and its
                // time, which also restarts the 30-minute expiry.
                modal.Code = random.ToString();
                modal.InputTime = DateTime.Now;
                _accountService.UpdateMobileValidateCode(modal);
            }
            else
            {
                modal = new MobileValidateCodeViewModel()
                {
                    Code = random.ToString(),
                    Mobile = Mobile,
                    InputTime = DateTime.Now
                };
                _accountService.AddMobileValidateCode(modal);
            }

            string ret = "成功";
            // On hosts whose authority contains 192.168.1. or localhost, no SMS is sent. ret keeps
            // its success text, so the code is stored but never delivered.
            if (!Request.Url.Authority.Contains("192.168.1.") && !Request.Url.Authority.Contains("localhost"))
            {
                ret = Tools.SendSMS(random.ToString(), Mobile);
            }
            // SendSMS reports its outcome as text, and any reply without the success word counts
            // as a failure.
            if (!ret.Contains("成功"))
            {
                result.Msg = "发送验证码失败";
                result.Code = -1;
                return result;
            }


            return result;
        }

        /// <summary>
        /// Asks the account service whether this user name, here a mobile number, is already taken.
        /// </summary>
        bool RepeaterUserName(string userName) {
            return _accountService.RepeaterUserName(userName);
        }

        [HttpPost]
        public ActionResult CheckMobileValidateCode(string Mobile, string ValidateCode)
        {
            if (string.IsNullOrWhiteSpace(Mobile) || string.IsNullOrWhiteSpace(ValidateCode)) return new CommonJsonResult(-1, "验证失败");
            var modal = _accountService.GetMobileValidateCodeViewModel(Mobile);
            // Rejects the code if no record exists for the number or the code differs.
            if (modal == null || modal.Code != ValidateCode) return new CommonJsonResult(-1, "手机验证失败");
            // A code is valid for 30 minutes from its InputTime.
            if ((DateTime.Now - modal.InputTime).TotalMinutes > 30) return new CommonJsonResult(-1, "验证码已过期");
            // A code is cleared after one successful check, so it can't be used a second time.
            modal.Code = "";
            _accountService.UpdateMobileValidateCode(modal);
            return new CommonJsonResult(0, "");
        }

        [HttpPost]
        public ActionResult Register(string userName, string password, string code, string companyName)
        {
            // Null inputs become empty strings and are trimmed, so the checks below never see
            // null.
            companyName = (companyName ?? "").Trim();
            userName = (userName ?? "").Trim();
            password = (password ?? "").Trim();
            code = (code ?? "").Trim();
            var msgList = new System.Collections.Generic.List<string>();
            if (string.IsNullOrWhiteSpace(companyName))
            {
                msgList.Add("公司名称不能为空");
            }
            if (string.IsNullOrWhiteSpace(userName))
            {
                msgList.Add("手机号不能为空");
            }
            else
            {
                // This pattern alone accepts 7 to 11 characters. Unlike SendMobileValidateCode,
                // there is no separate 11-character check here.
                var req = new Regex("^1[3|4|5|7|8|9][0-9]\\d{4,8}$");
                if (!req.IsMatch(userName))
                {
                    msgList.Add("请输入正确手机号");
                }
            }
            if (string.IsNullOrWhiteSpace(code))
            {
                msgList.Add("手机验证码不能为空");
            }
            else
            {

                var req = new Regex("^\\d{6}$");
                if (!req.IsMatch(code))
                {
                    msgList.Add("请输入6位数字验证码");
                }
            }

            if (string.IsNullOrWhiteSpace(password))
            {
                msgList.Add("密码不能为空");
            }
            else
            {
                // A password must have 6 to 20 characters with no whitespace. The length test
                // comes first, then the pattern.
                if (password.Length < 6 || password.Length > 20)
                {
                    msgList.Add("密码长度为6-20字符,支持数字 字母和标点符号");
                }
                else
                {
                    var req = new Regex("^[^\\s]{6,20}$");
                    if (!req.IsMatch(password))
                    {
                        msgList.Add("密码长度为6-20字符,支持数字 字母和标点符号");
                    }
                }
            }
            if (msgList.Count > 0)
            {
                // Code -2 returns every validation message at once, joined with HTML line breaks.
                return new CommonJsonResult(-2, string.Join("<br />", msgList));
            }
            
            if (RepeaterUserName(userName))
            {
                return new CommonJsonResult(-1, "该邮箱已注册,请使用其它邮箱注册");
            }
            // Runs the same check as the public action, which also clears the stored code. The
            // cast works because that method only ever returns CommonJsonResult.
            var checkCode = (CommonJsonResult)CheckMobileValidateCode(userName, code);
            if (checkCode.Code != 0)
            {
                return checkCode;
            }
            // The mobile number goes in two argument positions. The password is sent both as an
            // MD5 hash from FormsAuthentication and as entered. The service returns 100 for
            // success and 10 for an existing account.
            var newUser = _accountService.Register(userName, FormsAuthentication.HashPasswordForStoringInConfigFile(password, "md5"), password, userName, "", companyName);
            if (newUser == 100)
            {
                // Sets the login cookie and then reloads the session user, so UserName is filled
                // on the next request.
                SetLoginCookie(userName);
                CustomUserSession.ReLogin(userName);
                //绑定OpenId
                if (wxuser != null && wxuser.subscribe == 1 && !string.IsNullOrEmpty(wxuser.openid))
                {
                    // The OpenId is bound only when the current WeChat user follows the account.
                    _accountService.BindWeiXinUser(OpenId, userName);
                }

                return new CommonJsonResult(0, "注册成功");
            }

            if (newUser == 10)
                return new CommonJsonResult(-1, "该邮箱已注册,请使用其它邮箱注册");


            // Any other result code from Register ends up here.
            return new CommonJsonResult(-2, "注册发生错误");
        }

        

        public ActionResult LuckDraw()
        {
            if (string.IsNullOrEmpty(OpenId))
            {
                return Content(System.IO.File.ReadAllText(Server.MapPath("~/Error500.html")).Replace("$Html$", "请在微信中打开"));
            }
            if (wxuser == null || wxuser.subscribe != 1)
            {
                return Redirect("/Activity/Subscribe");
            }

            var actNum = "201701";
            // Loads the stored selection results for the activity, not the voting list, and passes
            // them to the draw view.
            var suppliers = _activityService.GetSelectionResultOfSupplier(actNum);

            return View(suppliers);
        }

        [HttpPost]
        public ActionResult LuckDraw(string str)
        {
            // The posted JSON string is read into one selection result and saved as it is.
            var model = JsonConvert.DeserializeObject<Service.ViewModels.SelectionResultOfSupplierViewModel>(str);
            _activityService.SaveSelectionResultOfSupplierLucker(model);

            return Json(new SuccessResult());
        }

        public ActionResult RunLucker()
        {
            return View();
        }

        [HttpPost]
        public ActionResult RunLucker(string ActivityNumber)
        {
            var list = _activityService.GetSelectionResultOfSupplier(ActivityNumber);
            foreach (var item in list)
            {
                if (!string.IsNullOrEmpty(item.OpenID))
                {
                    // Asks the WeChat API for each entry's current follow status. Entries with no
                    // OpenID, or whose lookup returns null, are left as they are.
                    var wxuser = WxApi.GetWXUserInfo(item.OpenID);
                    if (wxuser != null)
                    {
                        if (wxuser.subscribe != 1)
                        {
                            // An entry whose user no longer follows is marked Invalid=1 and saved
                            // right away, one record at a time.
                            item.Invalid = 1;
                            _activityService.SaveSelectionResultOfSupplierLucker(item);
                        }
                    }
                }
            }
            return Json(new DataResult<string>("ok"));
        }
    }
}
