/*
 * Handles sign-up by mobile phone. SendMobileValidateCode stores a code for a mobile and texts it,
 * and CheckMobileValidateCode lets the page test a code. Register validates the whole form, checks
 * the code again, creates the account and logs the user in. All three work on the record returned
 * by GetMobileValidateCodeViewModel: sending overwrites it, checking reads it, and a successful
 * registration blanks its Code. Results go back as CommonJsonResult, with 0 for success and
 * negative codes for failures.
 */
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Utility;
using Com.ZenmeTro.M.WebStore.WebBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.Areas.Activity.Controllers
{
    public class RegisterController : ActivityBaseController
    {
        private readonly IAccountService _accountService;

        public RegisterController(IAccountService accountService)
        {
            _accountService = accountService;
        }

        // GET: Register
        public ActionResult Index()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Register(string userName,string password,string code,string companyName)
        {
            // Nulls become empty strings and surrounding spaces are dropped, so a password with
            // spaces only at its ends is accepted with those spaces removed.
            companyName = (companyName ?? "").Trim();
            userName = (userName ?? "").Trim();
            password = (password ?? "").Trim();
            code = (code ?? "").Trim();
            //服务端表单验证
            List<string> arr = new List<string>();
            // Messages are collected in arr instead of returning at the first failure, so the user
            // sees every problem at once, joined with <br /> under code -2.
            MobileValidateCodeViewModel codeModel = null;
            if (string.IsNullOrWhiteSpace(companyName))
            {
                arr.Add("公司名称不能为空");
            }
            if (string.IsNullOrWhiteSpace(userName))
            {
                arr.Add("手机号不能为空");
            }
            else
            {
                // The pattern is 1, a listed second digit, any digit, then 4 to 8 digits, so 7 to
                // 11 characters in all; for example, 13800138000 is 1, 3, 8 plus eight digits and
                // matches.
                System.Text.RegularExpressions.Regex t = new System.Text.RegularExpressions.Regex("^1[3|4|5|7|8|9][0-9]\\d{4,8}$");
                if (!t.IsMatch(userName))
                {
                    arr.Add("请输入正确手机号");
                }
            }

            if (string.IsNullOrWhiteSpace(code))
            {
                arr.Add("手机验证码不能为空");
            }
            else
            {
                System.Text.RegularExpressions.Regex tt = new System.Text.RegularExpressions.Regex("^\\d{6}$");

                if (!tt.IsMatch(code))
                {
                    arr.Add("请输入6位数字验证码");
                }
                else
                {
                    // The code must be the one sent to this phone (SendMobileValidateCode), within
                    // the 30 minutes CheckMobileValidateCode allows.
                    codeModel = _accountService.GetMobileValidateCodeViewModel(userName);
                    if (codeModel == null || codeModel.Code != code || (DateTime.Now - codeModel.InputTime).TotalMinutes > 30)
                    {
                        arr.Add("手机验证码错误或已过期");
                    }
                }
            }

            if (string.IsNullOrWhiteSpace(password))
            {
                arr.Add("密码不能为空");
            }
            else
            {
                // The length is tested first, and the regex then rejects inner whitespace; for
                // example, "abc 1234" has 8 characters but fails ^[^\s]{6,20}$.
                if (password.Length < 6 || password.Length > 20)
                {
                    arr.Add("密码长度为6-20字符,支持数字 字母和标点符号");
                }
                else
                {
                    System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("^[^\\s]{6,20}$");
                    if (!re.IsMatch(password))
                    {
                        arr.Add("密码长度为6-20字符,支持数字 字母和标点符号");
                    }
                }
            }
            // arr is empty only if the code check passed, so codeModel is non-null from here on,
            // which the clearing of the code after a successful Register relies on.
            if (arr.Count > 0)
            {
                return new CommonJsonResult(-2, string.Join("<br />", arr));
            }
            else if (RepeaterUserName(userName))
            {
                return new CommonJsonResult(-1, "该邮箱已注册,请使用其它邮箱注册");
            }
            else
            {

                // The service gets the MD5 hash from FormsAuthentication, the raw password, and
                // userName a second time. A positive result means success, -1 and -2 are the
                // conflicts mapped below, and anything else is a generic error.
                int dd = _accountService.Register(userName, System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(password, "md5"), password, userName, "", companyName);
                if (dd > 0)
                {
                    // the code is used up by the registration (CheckMobileValidateCode leaves it for this step)
                    codeModel.Code = "";
                    _accountService.UpdateMobileValidateCode(codeModel);
                    // The cookie and the session login make the new user signed in at once; the
                    // WeChat binding happens only for a subscribed visitor with an openid.
                    SetLoginCookie(userName);
                    CustomUserSession.ReLogin(userName);
                    if (wxuser != null && wxuser.subscribe == 1 && !string.IsNullOrEmpty(wxuser.openid))
                    {
                        _accountService.BindWeiXinUser(OpenId, userName);
                    }
                    return new CommonJsonResult(0, "注册成功");
                }
                else if (dd == -1)
                {
                    return new CommonJsonResult(-1, "注册失败，手机号已被其它用户绑定使用");
                }
                else if (dd == -2)
                {
                    return new CommonJsonResult(-1, "注册失败，用户名已存在");
                }
                else
                {
                    return new CommonJsonResult(-2, "注册发生错误");
                }
            }
        }

        private bool RepeaterUserName(string userName)
        {
            return _accountService.RepeaterUserName(userName);
        }
        
        /// <summary>
        /// 检验验证码是否正确
        /// </summary>
        /// <param name="Mobile"></param>
        /// <param name="ValidateCode"></param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult CheckMobileValidateCode(string Mobile, string ValidateCode)
        {
            if (string.IsNullOrWhiteSpace(Mobile) || string.IsNullOrWhiteSpace(ValidateCode))
                return new CommonJsonResult(-1, "验证失败");

            MobileValidateCodeViewModel model = _accountService.GetMobileValidateCodeViewModel(Mobile);

            if (model == null || model.Code != ValidateCode)
                return new CommonJsonResult(-1, "手机验证失败");

            // Mismatch and expiry get separate messages; the 30-minute limit is the same one
            // Register applies.
            if ((DateTime.Now - model.InputTime).TotalMinutes > 30)
                return new CommonJsonResult(-1, "验证码已过期");

            return new CommonJsonResult(0, "");
        }

        /// <summary>
        /// 发送短信验证码
        /// </summary>
        /// <param name="Mobile"></param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult SendMobileValidateCode(string Mobile)
        {
            CommonJsonResult ret = new CommonJsonResult(0, "");

            // Exactly 11 characters are required here on top of the phone pattern, which alone
            // accepts 7 to 11.
            if (Mobile.Length != 11)
            {
                return new CommonJsonResult(-1, "手机号错误");
            }

            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("^1[3|4|5|7|8|9][0-9]\\d{4,8}$");

            if (!reg.IsMatch(Mobile))
            {
                return new CommonJsonResult(-1, "请输入正确手机号");
            }

            // A mobile already taken as a user name gets no code, since Register would refuse it
            // anyway.
            if (RepeaterUserName(Mobile))
            {
                ret.Msg = "手机号已被绑定";
                ret.Code = -1;
                return ret;
            }

            int code = Com.ZenmeTro.M.WebStore.App_Start.Tools.GetRandomByLength(6);

            MobileValidateCodeViewModel model = _accountService.GetMobileValidateCodeViewModel(Mobile);
            // An existing record for the mobile is overwritten with the new code and time; only a
            // first request adds one.
            if (model != null && model.Id > 0)
            {
                // Throttle: a new code within a minute of the last is refused with the seconds
                // left. For example, 20.4 s after the last send, 60 - 20.4 = 39.6, which
                // Convert.ToInt32 rounds to 40.
                if ((DateTime.Now - model.InputTime).TotalMinutes < 1)
                {
                    ret.Msg = "获取验证码次数过多,请" + Convert.ToInt32(60 - (DateTime.Now - model.InputTime).TotalSeconds).ToString() + "秒后重试";
                    ret.Code = -1;
                    return ret;
                }
                model.Code = code.ToString();
                model.InputTime = DateTime.Now;
                _accountService.UpdateMobileValidateCode(model);
            }
            else
            {
                model = new MobileValidateCodeViewModel();
                model.Code = code.ToString();
                model.Mobile = Mobile;
                model.InputTime = DateTime.Now;
                _accountService.AddMobileValidateCode(model);
            }
            string sendRet = "成功";
            // On hosts whose authority contains 192.168.1. or localhost, no SMS is sent and
            // sendRet keeps its preset success text, so the code exists only in storage.
            if (!Request.Url.Authority.Contains("192.168.1.")&&!Request.Url.Authority.Contains("localhost"))
            {
                sendRet = Com.ZenmeTro.M.WebStore.App_Start.Tools.SendSMS(code.ToString(), Mobile);
            }
            
            // Success is judged by the SMS result containing that text. On failure the code is
            // already stored, so the one-minute throttle still applies to a retry.
            if (!sendRet.Contains("成功"))
            {
                ret.Msg = "发送验证码失败";
                ret.Code = -1;
                return ret;
            }
            else
            {
                return ret;
            }
        }
    }
}
