/*
 * Serves the account pages of the mobile and WeChat web store: sign-in by password or by a texted
 * code, sign-out, registration by e-mail or phone, member home pages, password and profile
 * changes, a captcha image and login-status checks. The password and phone sign-in actions
 * validate input, call IAccountService and, for a subscribed WeChat user, bind the OpenId to the
 * account before setting the login cookie and calling CustomUserSession.ReLogin. Code-based
 * sign-in and registration share CheckMobileValidateCodeUser, which clears a matched code.
 * ValidateImageHandler leaves its captcha text in Session["Identify"], where SavePersonalInfo
 * later compares it, so the image must be fetched before a profile save.
 */
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.Helpers;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ServiceBase;
using Com.ZenmeTro.Utils;
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    /// <summary>
    /// Inherits UserName, OpenId, wxuser, IsWeChat, SetLoginCookie, SignOutBase, ReSetLogin and
    /// GetOAuthCookie from WechatController. Every action carries SupportGobalization with the same
    /// five-culture pattern, so a new action should repeat it to accept the same language values.
    /// </summary>
    [HandleError]
    [NoOverWriteAttibute]
    public class AccountController : WechatController
    {
        #region fields
        /// <summary>
        /// All services arrive through the constructor and are only read afterwards.
        /// _accountService covers sign-in, registration, WeChat binding and subscriptions, and
        /// _inquiryService covers profile, password and region lookups.
        /// </summary>
        private readonly IAccountService _accountService;
        private readonly IInquiryService _inquiryService;
        private readonly Service.Member.IPurchaseHelperContactService _purchaseHelperContactService;
        private readonly Service.Interfaces.IGoodsRecipientAddressService _IGoodsRecipientAddressService;
        private readonly Service.Interfaces.IInvoiceService _invoiceService;
        private readonly Service.Member.ICollectionsAccountService _collectionsAccountService;
        /// <summary>
        /// Provides both the stored phone verification codes used by CheckMobileValidateCodeUser
        /// and the personal-info record that gives the e-mail and phone verification flags.
        /// </summary>
        private readonly Service.Member.IPersonalInfoService _personalInfoService;
        #endregion

        #region ctor
        /// <summary>
        /// Stores each service as given and does nothing else, so building the controller has no
        /// side effects on the services.
        /// </summary>
        public AccountController(IAccountService accountService, IInquiryService inquiryService,
            Service.Member.IPurchaseHelperContactService purchaseHelperContactService,
            Service.Interfaces.IGoodsRecipientAddressService goodsRecipientAddressService,
            Service.Interfaces.IInvoiceService invoiceService,
            Service.Member.ICollectionsAccountService collectionsAccountService,
            Service.Member.IPersonalInfoService personalInfoService)
        {
            this._accountService = accountService;
            this._inquiryService = inquiryService;
            this._purchaseHelperContactService = purchaseHelperContactService;
            this._IGoodsRecipientAddressService = goodsRecipientAddressService;
            this._invoiceService = invoiceService;
            this._collectionsAccountService = collectionsAccountService;
            this._personalInfoService = personalInfoService;
        }
        #endregion

        #region login.

        /// <summary>
        /// 登陆页面
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Sign(string language)
        {
            // When the request has no ReturnUrl, the value falls back to the literal "zh-cn".
            // Whatever is chosen is reused both for the signed-in redirect and, URL-encoded, for
            // the view.
            var _returnUrl = string.IsNullOrEmpty(Request["ReturnUrl"]) ? "zh-cn" : Request["ReturnUrl"];

            // cid and bid are read through the Request indexer, so either the query string or a
            // posted form field can supply them.
            var _cid = Request["cid"];
            var _bid = Request["bid"];

            var view = "Sign";
            // Only a bid that parses as an int diverts to Sign_Merchant. A cid alone, or a bid
            // such as "abc", falls through to the normal sign-in view.
            if (!string.IsNullOrEmpty(_cid) || !string.IsNullOrEmpty(_bid))
            {
                var _bidnum = 0;
                if (int.TryParse(_bid, out _bidnum))
                {
                    // Re-serialising the parsed number normalises bid. For example, ?cid=A&bid=012
                    // redirects to /Account/Sign_Merchant?cid=A&bid=12&ReturnUrl=zh-cn.
                    return Redirect("/Account/Sign_Merchant?cid=" + _cid + "&bid=" + _bidnum.ToString() + "&ReturnUrl=" + HttpUtility.UrlEncode(_returnUrl));
                }
            }
            // A visitor who is already signed in and has a local ReturnUrl is redirected. Passing
            // false to Response.Redirect does not end the request, so the action still goes on to
            // build and return the view below.
            if (!String.IsNullOrEmpty(UserName) && Url.IsLocalUrl(_returnUrl))
            {
                Response.Redirect(_returnUrl, false);
            }
            // The view receives the encoded form so it can place the address inside its own links
            // and form fields.
            ViewBag.ReturnUrl = HttpUtility.UrlEncode(_returnUrl);
            // Only a language of exactly en-us, in any letter case, picks the Sign.EN-US view.
            // Every other accepted culture gets the default Sign view.
            if (System.Text.RegularExpressions.Regex.IsMatch(language, "^en-us$",
              System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                view = view + ".EN-US";
                return View(view);
            }
            return View(view);
        }

        /// <summary>
        /// 登陆页面(商品分享用)
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="bid"></param>
        /// <param name="ReturnUrl"></param>
        /// <returns></returns>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Sign_Merchant(string cid, string bid, string ReturnUrl)
        {
            // Sends the visitor to /UserManager/Login.aspx, keeping the return address, when cid
            // and bid are both empty or when bid is not an int. A numeric bid with an empty cid
            // still reaches the merchant view.
            if (string.IsNullOrEmpty(cid) && string.IsNullOrEmpty(bid))
            {
                return Redirect("/UserManager/Login.aspx?ReturnUrl=" + HttpUtility.UrlEncode(ReturnUrl));
            }
            var _bidnum = 0;
            if (!int.TryParse(bid, out _bidnum))
            {
                return Redirect("/UserManager/Login.aspx?ReturnUrl=" + HttpUtility.UrlEncode(ReturnUrl));
            }
            // The signed-in shortcut works as in Sign. Because Response.Redirect is given false,
            // the merchant view is still produced afterwards.
            if (!String.IsNullOrEmpty(UserName) && Url.IsLocalUrl(ReturnUrl))
            {
                Response.Redirect(ReturnUrl, false);
            }
            // CBSID and BrandID let the merchant sign-in view carry the shared item's identifiers
            // into its next request.
            ViewBag.CBSID = cid;
            ViewBag.BrandID = _bidnum;
            ViewBag.ReturnUrl = HttpUtility.UrlEncode(ReturnUrl);
            return View();
        }

        /// <summary>
        /// Phone sign-in first verifies and clears the texted code, passing the caller's type
        /// through unchanged. It then asks SignPhone to act on a freshly generated password, sent
        /// both in plain form and as an MD5 hash from FormsAuthentication.
        /// </summary>
        [HttpPost]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public JsonResult SignPhone(string Mobile, string validateCode, int type)
        {
            //验证手机号验证码
            var msgverify = CheckMobileValidateCodeUser(Mobile, validateCode, type);
            // Records the rejected attempt under the mobile number, because no account name is
            // known yet. ThreeModule separates WeChat traffic from the mobile site, and FourModule
            // marks the Chinese flow.
            if (!string.IsNullOrEmpty(msgverify))
            {
                MLog.AddLog(new LogInfo()
                {
                    Module = "Audit",
                    TwoModule = "User",
                    ThreeModule = IsWeChat ? "wechat" : "M",
                    FourModule = "CN",
                    InputTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    LoginUserName = Mobile,
                    IP = Request.UserHostAddress,
                    KeyValue1 = "登陆",
                    KeyValue2 = "登陆失败",
                    KeyValue3 = msgverify,
                    PageUrl = Request.Url.Host + Request.RawUrl,
                }, "");
                return new CommonJsonResult(-1, msgverify);
            }
            //生成密码
            var PassWord = _accountService.GenerateCheckCode(8);
            // The plain and hashed passwords are passed together. The plain value exists only
            // inside this request.
            var result = _accountService.SignPhone(Mobile,
                FormsAuthentication.HashPasswordForStoringInConfigFile(PassWord, "md5"), PassWord);
            if (result.Success)
            {
                // After a successful sign-in, the account name is looked up by phone. The audit
                // entry, cookie and WeChat binding then use that name rather than the mobile
                // number.
                var account = _accountService.GetUserNameByPhone(Mobile);
                MLog.AddLog(new LogInfo()
                {
                    ////操作类型
                    Module = "Audit",
                    ////操作端
                    TwoModule = "User",
                    ////操作模块
                    ThreeModule = IsWeChat ? "wechat" : "M",
                    FourModule = "CN",
                    ////操作时间
                    InputTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    ////操作人
                    LoginUserName = account,
                    ////操作人IP
                    IP = Request.UserHostAddress,
                    ////操作内容
                    KeyValue1 = "登陆",
                    KeyValue2 = "登陆成功",
                    KeyValue3 = Mobile + " 手机号登录",
                    ////操作界面URL
                    PageUrl = Request.Url.Host + Request.RawUrl,
                }, "");
                // Binding is attempted only for a WeChat user who has subscribed and has an
                // openid. A non-empty message from BindWeiXinUser is returned as the error, and no
                // cookie is set, so the visitor stays signed out. The bind uses the inherited
                // OpenId, not wxuser.openid.
                if (wxuser != null && wxuser.subscribe == 1 && !string.IsNullOrEmpty(wxuser.openid))
                {
                    var msg = _accountService.BindWeiXinUser(OpenId, account);
                    if (string.IsNullOrEmpty(msg))
                    {
                        // SetLoginCookie and CustomUserSession.ReLogin are called as a pair on
                        // every successful sign-in and registration in this controller. Both
                        // should be kept when changing any of these paths.
                        SetLoginCookie(account);
                        CustomUserSession.ReLogin(account);
                        return new CommonJsonResult(0, "登录成功");
                    }
                    else
                    {
                        return new CommonJsonResult(-1, msg);
                    }
                }
                else
                {
                    SetLoginCookie(account);
                    CustomUserSession.ReLogin(account);
                    return new CommonJsonResult(0, "登录成功");
                }
            }
            else
            {
                // On failure, the service's own message is logged and returned as is, so its
                // wording reaches the user unchanged.
                MLog.AddLog(new LogInfo()
                {
                    ////操作类型
                    Module = "Audit",
                    ////操作端
                    TwoModule = "User",
                    ////操作模块
                    ThreeModule = IsWeChat ? "wechat" : "M",
                    FourModule = "CN",
                    ////操作时间
                    InputTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    ////操作人
                    LoginUserName = Mobile,
                    ////操作人IP
                    IP = Request.UserHostAddress,
                    ////操作内容
                    KeyValue1 = "登陆",
                    KeyValue2 = "登陆失败",
                    KeyValue3 = result.Message,
                    ////操作界面URL
                    PageUrl = Request.Url.Host + Request.RawUrl,
                }, "");
                return new CommonJsonResult(-1, result.Message);
            }
        }

        [HttpPost]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public JsonResult SignPhoneEN(string Mobile, string UserNameSelect, string validateCode)
        {
            //验证手机号验证码
            var msgverify = CheckMobileValidateCodeUser(Mobile, validateCode, 1);
            if (!string.IsNullOrEmpty(msgverify))
            {
                return new CommonJsonResult(-1, msgverify);
            }
            var result = _accountService.SignPhoneEN(Mobile, System.Web.HttpUtility.UrlDecode(UserNameSelect));
            if (result.Success)
            {
                var account = _accountService.GetUserNameByPhone(Mobile);
                // Applies the same subscribed-WeChat rule as SignPhone, but calls BindWeiXinUser
                // rather than BindWeiXinUserEn, so any binding message comes from the non-English
                // call.
                if (wxuser != null && wxuser.subscribe == 1 && !string.IsNullOrEmpty(wxuser.openid))
                {
                    var msg = _accountService.BindWeiXinUser(OpenId, account);
                    if (string.IsNullOrEmpty(msg))
                    {
                        SetLoginCookie(account);
                        CustomUserSession.ReLogin(account);
                        return new CommonJsonResult(0, "login successful");
                    }
                    else
                    {
                        return new CommonJsonResult(- 1, msg);
                    }
                }
                else
                {
                    SetLoginCookie(account);
                    CustomUserSession.ReLogin(account);
                    return new CommonJsonResult(0, "login successful");
                }
            }
            else
            {
                return new CommonJsonResult(-1, result.Message);
            }

        }

        /// <summary>
        /// Password sign-in runs in a fixed order: format limits, then the lock state, then the
        /// credential check. Only the credential check writes a SaveLoginRecord entry.
        /// </summary>
        [HttpPost]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public JsonResult Sign(string UserName, string PassWord)
        {
            // Rejected format input returns before any service call, so it is neither logged nor
            // counted as a failed attempt.
            var errors = ValidSign(UserName, PassWord);
            if (!String.IsNullOrEmpty(errors))
            {
                return new CommonJsonResult(-1, errors);
            }
            // CheckLoginData returns -1 or -2 for the two blocked states named by the messages
            // below: repeated failures (retry after ten minutes), and a locked account. Any other
            // value lets the attempt proceed.
            var _islock = _accountService.CheckLoginData(UserName);
            if (_islock == -1)
            {
                MLog.AddLog(new LogInfo()
                {
                    ////操作类型
                    Module = "Audit",
                    ////操作端
                    TwoModule = "User",
                    ////操作模块
                    ThreeModule = IsWeChat ? "wechat" : "M",
                    FourModule = "CN",
                    ////操作时间
                    InputTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    ////操作人
                    LoginUserName = UserName,
                    ////操作人IP
                    IP = Request.UserHostAddress,
                    ////操作内容
                    KeyValue1 = "登陆",
                    KeyValue2 = "登陆失败",
                    KeyValue3 = "连续登录失败,十分钟后再试",
                    ////操作界面URL
                    PageUrl = Request.Url.Host + Request.RawUrl,
                }, "");
                return new CommonJsonResult(-1, "连续登录失败,十分钟后再试");
            }
            else if (_islock == -2)
            {
                MLog.AddLog(new LogInfo()
                {
                    ////操作类型
                    Module = "Audit",
                    ////操作端
                    TwoModule = "User",
                    ////操作模块
                    ThreeModule = IsWeChat ? "wechat" : "M",
                    FourModule = "CN",
                    ////操作时间
                    InputTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    ////操作人
                    LoginUserName = UserName,
                    ////操作人IP
                    IP = Request.UserHostAddress,
                    ////操作内容
                    KeyValue1 = "登陆",
                    KeyValue2 = "登陆失败",
                    KeyValue3 = "账户已锁定,请联系客服",
                    ////操作界面URL
                    PageUrl = Request.Url.Host + Request.RawUrl,
                }, "");
                return new CommonJsonResult(-1, "账户已锁定,请联系客服");
            }
            else
            {
                // The service receives the user name, the MD5 hash and the plain password in one
                // request object, with an empty second argument.
                var result = _accountService.Sign(new Service.Messages.SignRequestToService(UserName,
                          FormsAuthentication.HashPasswordForStoringInConfigFile(PassWord, "md5"), PassWord), "");
                if (result.Success)
                {
                    MLog.AddLog(new LogInfo()
                    {
                        ////操作类型
                        Module = "Audit",
                        ////操作端
                        TwoModule = "User",
                        ////操作模块
                        ThreeModule = IsWeChat ? "wechat" : "M",
                        FourModule = "CN",
                        ////操作时间
                        InputTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        ////操作人
                        LoginUserName = UserName,
                        ////操作人IP
                        IP = Request.UserHostAddress,
                        ////操作内容
                        KeyValue1 = "登陆",
                        KeyValue2 = "登陆成功",
                        KeyValue3 = "用户名登录成功",
                        ////操作界面URL
                        PageUrl = Request.Url.Host + Request.RawUrl,
                    }, "");
                    // SaveLoginRecord gets 0 on success and 1 on failure, together with the client
                    // IP and the channel. The attempts blocked at -1 or -2 above are not recorded.
                    _accountService.SaveLoginRecord(UserName, 0, Request.UserHostAddress, IsWeChat ? "wechat" : "M");
                    if (wxuser != null && wxuser.subscribe == 1 && !string.IsNullOrEmpty(wxuser.openid))
                    {
                        // Binding and the cookie use result.Account.UserName, the name the service
                        // returns, which can differ in form from what the user typed.
                        var msg = _accountService.BindWeiXinUser(OpenId, result.Account.UserName);
                        if (string.IsNullOrEmpty(msg))
                        {
                            SetLoginCookie(result.Account.UserName);
                            CustomUserSession.ReLogin(result.Account.UserName);
                            return new CommonJsonResult(0, "登录成功");
                        }
                        else
                        {
                            return new CommonJsonResult(-1, msg);
                        }
                    }
                    else
                    {
                        SetLoginCookie(result.Account.UserName);
                        CustomUserSession.ReLogin(result.Account.UserName);
                        return new CommonJsonResult(0, "登录成功");
                    }
                }
                else
                {
                    MLog.AddLog(new LogInfo()
                    {
                        ////操作类型
                        Module = "Audit",
                        ////操作端
                        TwoModule = "User",
                        ////操作模块
                        ThreeModule = IsWeChat ? "wechat" : "M",
                        FourModule = "CN",
                        ////操作时间
                        InputTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        ////操作人
                        LoginUserName = UserName,
                        ////操作人IP
                        IP = Request.UserHostAddress,
                        ////操作内容
                        KeyValue1 = "登陆",
                        KeyValue2 = "登陆失败",
                        KeyValue3 = result.Message,
                        ////操作界面URL
                        PageUrl = Request.Url.Host + Request.RawUrl,
                    }, "");

                    // A failed credential check is logged, recorded with status 1, and reported
                    // with the service's message.
                    _accountService.SaveLoginRecord(UserName, 1, Request.UserHostAddress, IsWeChat ? "wechat" : "M");
                    return new CommonJsonResult(-1, result.Message);
                }
            }
        }

        /// <summary>
        /// Mirrors the Chinese Sign action with English messages and FourModule "EN", and calls
        /// SignEn and BindWeiXinUserEn. Lock codes, record statuses and response codes are the
        /// same.
        /// </summary>
        [HttpPost]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public JsonResult SignEn(string UserName, string PassWord)
        {
            var errors = ValidSignEn(UserName, PassWord);
            if (!String.IsNullOrEmpty(errors))
            {
                return new CommonJsonResult(-1, errors);
            }
            // Uses the same -1 and -2 lock codes as Sign, so both languages share one lock state
            // per user name.
            var _islock = _accountService.CheckLoginData(UserName);
            if (_islock == -1)
            {
                MLog.AddLog(new LogInfo()
                {
                    ////操作类型
                    Module = "Audit",
                    ////操作端
                    TwoModule = "User",
                    ////操作模块
                    ThreeModule =IsWeChat ? "wechat":"M",
                    FourModule = "EN",
                    ////操作时间
                    InputTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    ////操作人
                    LoginUserName = UserName,
                    ////操作人IP
                    IP = Request.UserHostAddress,
                    ////操作内容
                    KeyValue1 = "登陆",
                    KeyValue2 = "登陆失败",
                    KeyValue3 = "Continuous login failure, try again in ten minutes",
                    ////操作界面URL
                    PageUrl = Request.Url.Host + Request.RawUrl,
                }, "");
                return new CommonJsonResult(-1, "Continuous login failure, try again in ten minutes");
            }
            else if (_islock == -2)
            {
                MLog.AddLog(new LogInfo()
                {
                    ////操作类型
                    Module = "Audit",
                    ////操作端
                    TwoModule = "User",
                    ////操作模块
                    ThreeModule = IsWeChat ? "wechat" : "M",
                    FourModule = "EN",
                    ////操作时间
                    InputTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    ////操作人
                    LoginUserName = UserName,
                    ////操作人IP
                    IP = Request.UserHostAddress,
                    ////操作内容
                    KeyValue1 = "登陆",
                    KeyValue2 = "登陆失败",
                    KeyValue3 = "Account locked, please contact customer service",
                    ////操作界面URL
                    PageUrl = Request.Url.Host + Request.RawUrl,
                }, "");
                return new CommonJsonResult(-1, "Account locked, please contact customer service");
            }
            else
            {
                // Hashes the password the same way as Sign, so an account can be checked from
                // either language.
                var result = _accountService.SignEn(new Service.Messages.SignRequestToService(UserName,
                          FormsAuthentication.HashPasswordForStoringInConfigFile(PassWord, "md5"), PassWord), "");
                if (result.Success)
                {
                    MLog.AddLog(new LogInfo()
                    {
                        ////操作类型
                        Module = "Audit",
                        ////操作端
                        TwoModule = "User",
                        ////操作模块
                        ThreeModule = IsWeChat ? "wechat" : "M",
                        FourModule = "EN",
                        ////操作时间
                        InputTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        ////操作人
                        LoginUserName = UserName,
                        ////操作人IP
                        IP = Request.UserHostAddress,
                        ////操作内容
                        KeyValue1 = "登陆",
                        KeyValue2 = "登陆成功",
                        KeyValue3 = "用户名登录成功",
                        ////操作界面URL
                        PageUrl = Request.Url.Host + Request.RawUrl,
                    }, "");
                    // Records success with status 0 before binding. A later bind failure therefore
                    // still leaves a successful login record, although no cookie is set.
                    _accountService.SaveLoginRecord(UserName, 0, Request.UserHostAddress, IsWeChat ? "wechat" : "M");
                    if (wxuser != null && wxuser.subscribe == 1 && !string.IsNullOrEmpty(wxuser.openid))
                    {
                        var msg = _accountService.BindWeiXinUserEn(OpenId, result.Account.UserName);
                        if (string.IsNullOrEmpty(msg))
                        {
                            SetLoginCookie(result.Account.UserName);
                            CustomUserSession.ReLogin(result.Account.UserName);
                            return new CommonJsonResult(0, "login successful");
                        }
                        else
                        {
                            return new CommonJsonResult(-1, msg);
                        }
                    }
                    else
                    {
                        SetLoginCookie(result.Account.UserName);
                        CustomUserSession.ReLogin(result.Account.UserName);
                        return new CommonJsonResult(0, "login successful");
                    }
                }
                else
                {
                    MLog.AddLog(new LogInfo()
                    {
                        ////操作类型
                        Module = "Audit",
                        ////操作端
                        TwoModule = "User",
                        ////操作模块
                        ThreeModule = IsWeChat ? "wechat" : "M",
                        FourModule = "EN",
                        ////操作时间
                        InputTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        ////操作人
                        LoginUserName = UserName,
                        ////操作人IP
                        IP = Request.UserHostAddress,
                        ////操作内容
                        KeyValue1 = "登陆",
                        KeyValue2 = "登陆失败",
                        KeyValue3 = result.Message,
                        ////操作界面URL
                        PageUrl = Request.Url.Host + Request.RawUrl,
                    }, "");
                    // Records failure with status 1, as in the Chinese flow.
                    _accountService.SaveLoginRecord(UserName, 1, Request.UserHostAddress, IsWeChat ? "wechat" : "M");
                    return new CommonJsonResult(-1, result.Message);
                }
            }
        }

        /// <summary>
        /// 登录验证
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="PassWord"></param>
        /// <returns></returns>
        private string ValidSign(string UserName, string PassWord)
        {
            // Returns the first failing rule as a message, or "" when all rules pass. Checks run
            // in order: name empty, name length, password empty, password length. Lengths count
            // the untrimmed value, so 80 characters pass and 81 fail.
            if (string.IsNullOrWhiteSpace(UserName))
            {
                return "用户名不能为空";
            }
            if (UserName.Length > 80)
            {
                return "用户名只能输入80个字符";
            }
            if (string.IsNullOrWhiteSpace(PassWord))
            {
                return "密码不能为空";
            }
            if (PassWord.Length > 80)
            {
                return "密码只能输入80个字符";
            }
            return "";
        }
        /// <summary>
        /// 登录验证
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="PassWord"></param>
        /// <returns></returns>
        private string ValidSignEn(string UserName, string PassWord)
        {
            // Applies the same four rules in the same order as ValidSign, with English messages.
            // Limits changed in one method should be changed in the other.
            if (string.IsNullOrWhiteSpace(UserName))
            {
                return "Username can not be empty";
            }
            if (UserName.Length > 80)
            {
                return "User name can only enter up to 80 characters";
            }
            if (string.IsNullOrWhiteSpace(PassWord))
            {
                return "password can not be blank";
            }
            if (PassWord.Length > 80)
            {
                return "Password can only enter up to 80 characters";
            }
            return "";
        }
        #endregion

        #region loginout.
        /// <summary>
        /// 注销
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult SignOut(string language)
        {
            // SignOutBase from the base controller ends the session state, and then the visitor is
            // sent to /Home/Index.
            SignOutBase();
            return Redirect("/Home/Index");
        }
        #endregion

        #region register.
        /// <summary>
        /// 认证
        /// </summary>
        /// <returns></returns>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Register(string ReturnUrl)
        {
            // The language is read from the request and defaults to zh-cn. Only en-us, in any
            // case, selects Register.EN-US.
            var language = string.IsNullOrEmpty(Request["language"]) ? "zh-cn" : Request["language"];

            var _cid = Request["cid"];
            var _bid = Request["bid"];
            var view = "Register";
            // Uses the same merchant diversion rule as Sign: it needs a bid that parses as an int.
            // Unlike Sign, a visitor who is already signed in is not redirected away.
            if (!string.IsNullOrEmpty(_cid) || !string.IsNullOrEmpty(_bid))
            {
                var _bidnum = 0;
                if (int.TryParse(_bid, out _bidnum))
                {
                    return Redirect("/Account/Register_Merchant?cid=" + _cid + "&bid=" + _bidnum.ToString() + "&ReturnUrl=" + HttpUtility.UrlEncode(ReturnUrl));
                }
            }
            ViewBag.ReturnUrl = HttpUtility.UrlEncode(ReturnUrl);
            if (System.Text.RegularExpressions.Regex.IsMatch(language, "^en-us$",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                view = view + ".EN-US";
                return View(view);
            }
            return View(view);
        }

        /// <summary>
        /// 认证
        /// </summary>
        /// <returns></returns>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Register_Merchant(string cid, string bid, string ReturnUrl)
        {
            // Falls back to the plain Register page, not the login page, when cid and bid are both
            // empty or bid is not an int.
            if (string.IsNullOrEmpty(cid) && string.IsNullOrEmpty(bid))
            {
                return Redirect("/Account/Register?ReturnUrl=" + HttpUtility.UrlEncode(ReturnUrl));
            }
            var _bidnum = 0;
            if (!int.TryParse(bid, out _bidnum))
            {
                return Redirect("/Account/Register?ReturnUrl=" + HttpUtility.UrlEncode(ReturnUrl));
            }
            ViewBag.CBSID = cid;
            ViewBag.BrandID = _bidnum;
            ViewBag.ReturnUrl = HttpUtility.UrlEncode(ReturnUrl);
            return View();
        }

        /// <summary>
        /// 认证
        /// </summary>
        /// <returns></returns>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="confirm"></param>
        /// <param name="type">type = 0 为邮箱注册 type=1 为手机注册</param>
        [HttpPost]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult Register(string userName, string password, string confirm, string mobile, string validateCode, int type = 0)
        {
            // Trims every input before validation, so all four of userName, password, mobile and
            // confirm must be posted. The trimmed e-mail is kept in _mail whichever registration
            // type is chosen.
            var _mail = userName.Trim();
            password = password.Trim();
            mobile = mobile.Trim();
            confirm = confirm.Trim();
            // Type 0 registers under the e-mail and type 1 under the mobile number. Any other
            // value fails before validation with a parameter error.
            if (type != 0 && type != 1)
            {
                return new CommonJsonResult(-1, "参数错误");
            }
            if (type == 0)
            {
                userName = _mail;
            }
            else if (type == 1)
            {
                userName = mobile;
            }
            // Gathers every validation failure instead of stopping at the first. The failures are
            // joined with <br /> and returned with code -2 so the page can show them together. The
            // e-mail is required even when type is 1.
            var errorlist = new System.Collections.Generic.List<string>();
            if (string.IsNullOrWhiteSpace(_mail))
            {
                errorlist.Add("邮箱不能为空");
            }
            else
            {
                if (_mail.Length > 80)
                {
                    errorlist.Add("邮箱长度不能超过80");
                }
                else
                {
                    // The local part uses the listed characters, followed by @ and dot-separated
                    // labels of up to 63 letters, digits or hyphens that neither start nor end
                    // with a hyphen. For example, "a.b@x-y.com" passes and "a@-x.com" fails.
                    var reg = new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9.!#$%&'*+\\/=?^_`{|}~-]+@[a-zA-Z0-9](?:[a-zA-Z0-9-]{0,61}[a-zA-Z0-9])?(?:\\.[a-zA-Z0-9](?:[a-zA-Z0-9-]{0,61}[a-zA-Z0-9])?)*$");
                    if (!reg.IsMatch(_mail))
                    {
                        errorlist.Add("邮箱格式不正确");
                    }
                }
            }

            // Password strength messages are added to the same list, so strength and mismatch
            // errors can appear together.
            errorlist.AddRange(detectionPasswordMsg(password));
            if (password != confirm)
            {
                errorlist.Add("两次密码不一致,请重新输入");
            }
            if (string.IsNullOrWhiteSpace(mobile))
            {
                errorlist.Add("手机号不能为空");
            }
            else
            {
                // The mobile must be 8 to 20 digits with nothing else. "12345678" passes, but
                // "+12345678" and "1234 5678" fail.
                var reg = new System.Text.RegularExpressions.Regex("^\\d{8,20}$");
                if (!reg.IsMatch(mobile))
                {
                    errorlist.Add("请输入正确手机号");
                }
            }

            if (errorlist.Count > 0)
            {
                return new CommonJsonResult(-2, string.Join("<br />", errorlist));
            }
            // The duplicate check runs before the code check. A taken name therefore returns early
            // without clearing the visitor's texted code.
            if (RepeaterUserName(userName))
            {
                if (type == 0)
                {
                    return new CommonJsonResult(-1, "该邮箱已注册,请使用其它邮箱注册");
                }
                if (type == 1)
                {
                    return new CommonJsonResult(-1, "该手机号已注册,请使用其它手机号注册");
                }
            }
            //验证手机号验证码
            var msgverify = CheckMobileValidateCodeUser(mobile, validateCode, 6);
            if (!string.IsNullOrEmpty(msgverify))
            {
                return new CommonJsonResult(-1, msgverify);
            }

            // Register returns a positive value on success, -1 for a mobile already bound and -2
            // for an existing user name, as the messages below show. Any other value is reported
            // as a general error with code -2.
            var result = _accountService.Register(userName, FormsAuthentication.HashPasswordForStoringInConfigFile(password, "md5"), password, mobile, _mail);

            if (result > 0)
            {
                // The welcome mail always goes to the e-mail address. For a phone registration,
                // its body names the mobile number as the login name.
                string _body = "尊敬的客户" + userName + ", 恭喜您在ZenmeTro网站注册成功!<br/>您的注册信息如下：<br/>会员登陆名称：" + userName + "<br />";

                Tools.NetMailSend(_mail, userName, "注册成功", _body, "");


                SetLoginCookie(userName);
                CustomUserSession.ReLogin(userName);

                // The binding result is ignored, so registration reports success even if binding
                // fails.
                if (wxuser != null && wxuser.subscribe == 1 && !string.IsNullOrEmpty(wxuser.openid))
                {
                    _accountService.BindWeiXinUser(OpenId, userName);
                }
                return new CommonJsonResult(0, "注册成功");
            }
            else if (result == -1)
            {
                return new CommonJsonResult(-1, "注册失败，手机号已被其它用户认证使用");
            }
            else if (result == -2)
            {
                return new CommonJsonResult(-1, "注册失败，用户名已存在");
            }
            else
                return new CommonJsonResult(-2, "注册发生错误");

        }
        /// <summary>
        /// 验证码验证pc手机端用户
        /// </summary>
        /// <param name="mobile"></param>
        /// <param name="validateCode"></param>
        /// <returns></returns>
        private string CheckMobileValidateCodeUser(string mobile, string validateCode, int type)
        {
            //验证手机号
            if (string.IsNullOrEmpty(mobile) || string.IsNullOrEmpty(validateCode))
            {
                // Returns "" only when the code matched, was fresh and was cleared. Otherwise it
                // returns a user-facing message. An empty mobile or code fails before any lookup.
                return "请输入有效的手机号和验证码";
            }
            //验证验证码
            var mobileinfo = _personalInfoService.GetMobileValidateCode_User(mobile, type);

            // The comparison is exact and case-sensitive, and a missing stored code gives the same
            // message as a wrong one.
            if (mobileinfo == null || mobileinfo.code != validateCode)
            {
                return "验证失败,请重新获取验证码";
            }
            // Rejects codes older than five minutes. A code stored at 10:00:00 passes at 10:05:00,
            // which is exactly 5.0 minutes, and fails at 10:05:01.
            if ((DateTime.Now - mobileinfo.inputTime).TotalMinutes > 5)
            {
                return "验证码已过期,请重新获取验证码";
            }
            // Writes "" over the stored code for the same mobile, time and type so it cannot be
            // reused. If the update changes no row, verification fails.
            var result = _personalInfoService.UpdateMobileValidateCodeUser(mobile, "", mobileinfo.inputTime, type);
            if (result > 0)
            {
                return "";
            }
            return "验证失败";
        }
        /// <summary>
        /// 检查邮箱是否已使用
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        private bool RepeaterUserName(string userName)
        {
            // Returns true when the service reports the name as already in use.
            return _accountService.RepeaterUserName(userName);
        }

        private System.Collections.Generic.List<string> detectionPasswordMsg(String val)
        {
            // A pwdpolicy setting of "3" raises the number of required character classes from 2 to
            // 3. Any other value, or a missing key, keeps 2.
            string pwdpolicy = System.Configuration.ConfigurationManager.AppSettings["pwdpolicy"];
            int check_count = 2;
            if (pwdpolicy == "3")
            {
                check_count = 3;
            }
            var errorlist = new System.Collections.Generic.List<string>();

            if (String.IsNullOrEmpty(val))
            {
                errorlist.Add("密码不能为空");
            }
            else
            {
                // Length is 8 to 20 characters. The dot does not match a newline, so a password
                // containing one fails this check.
                System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("^.{8,20}$");
                if (!reg.IsMatch(val))
                {
                    errorlist.Add("密码长度为8~20个字符");
                }

                // Counts four classes: lowercase, uppercase, digit and \W. Underscore and CJK
                // characters are word characters, so they do not count as special. "abcDEF12"
                // scores 3 and passes either policy, while "abcdefgh" scores 1 and fails.
                int check = 0;
                reg = new System.Text.RegularExpressions.Regex("[a-z]");
                if (reg.IsMatch(val))
                {
                    check++;
                }
                reg = new System.Text.RegularExpressions.Regex("[A-Z]");
                if (reg.IsMatch(val))
                {
                    check++;
                }
                reg = new System.Text.RegularExpressions.Regex("[0-9]");
                if (reg.IsMatch(val))
                {
                    check++;
                }
                reg = new System.Text.RegularExpressions.Regex("\\W");
                if (reg.IsMatch(val))
                {
                    check++;
                }
                if (check < check_count)
                {
                    errorlist.Add("密码由大小写字母数字以及标点符号至少包含" + check_count + "种组成");
                }
                // A space is also a \W character, so "abc def12" earns the special-class point but
                // is still rejected here.
                reg = new System.Text.RegularExpressions.Regex("[\\s]");
                if (reg.IsMatch(val))
                {
                    errorlist.Add("密码不允许有空格");
                }
                reg = new System.Text.RegularExpressions.Regex("[\u4e00-\u9fa5]");
                if (reg.IsMatch(val))
                {
                    errorlist.Add("密码不允许有中文");
                }
            }
            return errorlist;
        }

        /// <summary>
        /// 注册成功后跳转
        /// </summary>
        /// <returns></returns>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult RegisterSuccess()
        {
            return View();
        }

        #endregion

        /// <summary>
        /// Builds the Chinese member home page. It needs a signed-in user because every lookup is
        /// keyed by UserName.
        /// </summary>
        [NeedLogin]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult index(string identity="")
        {
            // Only WeChat visitors get a head image; otherwise HeadImg stays unset for the view.
            if (wxuser != null)
            {
                ViewBag.HeadImg = wxuser.headimgurl;
            }
            ViewBag.UserName = UserName;
            ViewBag.BaseInfo = _purchaseHelperContactService.Get(UserName);
            ViewBag.PurchaseData = _inquiryService.GetTotalTaskFromPurchaseUser(UserName);
            ViewBag.SupplierData = _inquiryService.GetTotalTaskFromSupplierUser(UserName);
            // True only when there is an OpenId and a wxuser who has subscribed.
            ViewBag.IsWxUser = !string.IsNullOrEmpty(OpenId) && wxuser != null && wxuser.subscribe == 1;
            // Reads the same subscription setting, keyed by OpenId and 1, that
            // SwitchWxMsgSubscribe writes.
            ViewBag.SubscribeMsg = _accountService.GetSubscribeMsg(OpenId, 1);
            ViewBag.IsWechat = IsWeChat;
            var goodsRecipientAddressList = _IGoodsRecipientAddressService.GetAll(UserName);
            // A null list from any of these services counts as zero.
            ViewBag.GoodsRecipientAddressCount = goodsRecipientAddressList == null ? 0 : goodsRecipientAddressList.Count;
            var invoiceList = _invoiceService.Get(UserName);
            ViewBag.InvoiceCount = invoiceList == null ? 0 : invoiceList.Count;
            var collectionsAccountList = _collectionsAccountService.GetAccounts(UserName);
            ViewBag.CollectionsAccountCount = collectionsAccountList == null ? 0 : collectionsAccountList.Count;

            ViewBag.UserIdentity = identity;

            ViewBag.HasApplyFreeMember = _accountService.GetIsApplyFreeMember(UserName);
            var model = _personalInfoService.GetPersonalInfo(UserName);
            // Both verification flags default to false when no personal-info record exists.
            ViewBag.EmailVerificationStatus = false;
            ViewBag.IsPhoneVerification = false;
            if (model != null)
            {
                ViewBag.EmailVerificationStatus = model.EmailVerificationStatus;
                ViewBag.IsPhoneVerification = model.IsPhoneVerification;
            }
            return View();
        }

        /// <summary>
        /// 我的化学品库(英文)
        /// </summary>
        /// <returns></returns>
        [NeedLogin]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult indexEn(string identity = "", string type = "0")
        {
            // The English home page replaces the task totals with the quote and inquiry DataSets
            // from GetQuoteByMark and GetInquiryByMark.
            if (wxuser != null)
            {
                ViewBag.HeadImg = wxuser.headimgurl;
            }
            ViewBag.UserName = UserName;
            ViewBag.IsWeChat = IsWeChat;
            //供应商询价
            ViewBag.SupplierData = _inquiryService.GetQuoteByMark(UserName);
            //客户询价/样品
            ViewBag.CustomerData = _inquiryService.GetInquiryByMark(UserName);

            #region 获取个人信息
            var model = _personalInfoService.GetPersonalInfo(UserName);
            ViewBag.EmailVerificationStatus = false;
            ViewBag.IsPhoneVerification = false;
            if (model != null)
            {
                ViewBag.EmailVerificationStatus = model.EmailVerificationStatus;
                ViewBag.IsPhoneVerification = model.IsPhoneVerification;
            }
            // The type string defaults to "0" and goes to the view unchanged.
            ViewBag.Type = type;
            #endregion
            return View();
        }

        /// <summary>
        /// 我的化学品库
        /// </summary>
        /// <returns></returns>
        [NeedLogin]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult AccountInfo()
        {
            ViewBag.UserName = UserName;
            // Each lookup returns a DataSet, and only its first table goes to the view as a
            // DataTable.
            ViewBag.BusinessModel = _inquiryService.GetBusinessModel().Tables[0];
            ViewBag.CompanyType = _inquiryService.GetCompanytype().Tables[0];
            ViewBag.Nationality = _inquiryService.GetAllNationality().Tables[0];
            ViewBag.Trade = _inquiryService.GetAreaOfInterest().Tables[0];


            return View();
        }

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult GetPersonalInfo()
        {

            // Reads the personal info for the current UserName, which is empty when no one is
            // signed in.
            var data = _inquiryService.GetPersonalInfo(UserName);

            // A POST returns the data as a JSON string inside CommonJsonResult. Any other method
            // renders the view with the raw data. Lowercasing lets "POST" match.
            if (Request.HttpMethod.ToLower() == "post")
            {
                return new CommonJsonResult(0, "", Newtonsoft.Json.JsonConvert.SerializeObject(data), true);
            }
            return View(data);
        }


        [NeedLogin]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult ChangePassword()
        {
            return View();
        }

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult SavePassWord(string password, string newpassword)
        {
           
            string pwdp = System.Configuration.ConfigurationManager.AppSettings["pwdpolicy"];
            string msg = "";
            // Uses the service's own strength check with the pwdpolicy value, not this
            // controller's list-based checks. Any non-empty message is returned as plain text and
            // stops the change.
            var checkpwd = _inquiryService.detectionPasswordMsg(newpassword, pwdp);
            if (!string.IsNullOrEmpty(checkpwd))
            {
                msg = checkpwd;
                return Content(msg);
            }

            // The old password is checked by its MD5 hash against the current UserName. A positive
            // result means it matched.
            if (_inquiryService.CheckUserPasswordOriginal(FormsAuthentication.HashPasswordForStoringInConfigFile(password, "md5"), UserName) > 0)
            {
                // The client must match the plain-text results "success", "final" (the save
                // changed nothing) and "Old password error!".
                var i = _inquiryService.SavePassWord(newpassword, FormsAuthentication.HashPasswordForStoringInConfigFile(newpassword, "md5"), UserName);
                if (i > 0)
                {
                    msg = "success";
                }
                else
                {
                    msg = "final";
                }
            }
            else
            {
                msg = "Old password error!";
            }
            return Content(msg);
        }

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult GetProv(int id)
        {
            // Uses the same GET/POST split as GetPersonalInfo. The data is wrapped in an anonymous
            // object, so the JSON shape is {"data": ...}.
            var data = _inquiryService.GetProvInfo(id);

            if (Request.HttpMethod.ToLower() == "post")
            {
                return new CommonJsonResult(0, "", Newtonsoft.Json.JsonConvert.SerializeObject(
                  new { data }), false);
            }
            return View(data);
        }

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult GetCity(int id)
        {
            // Works like GetProv, but looks up the cities for the given id.
            var data = _inquiryService.GetAllCity(id);

            if (Request.HttpMethod.ToLower() == "post")
            {
                return new CommonJsonResult(0, "", Newtonsoft.Json.JsonConvert.SerializeObject(
                  new { data }), false);
            }
            return View(data);
        }


        [NeedLogin]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult PersonalCenter_En()
        {
            return View();
        }

        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult SavePersonalInfo(string Info)
        {
            // Info arrives as a JSON string and is parsed by JavaScriptSerializer into
            // PersonalInfoModel before any check.
            System.Web.Script.Serialization.JavaScriptSerializer jsonConverter = new System.Web.Script.Serialization.JavaScriptSerializer();
            Service.ViewModels.PersonalInfoModel info = jsonConverter.Deserialize<Service.ViewModels.PersonalInfoModel>(Info);

            string msg = "";
            // The posted checkcode is compared case-insensitively with the captcha text that
            // ValidateImageHandler stored in Session["Identify"]. A mismatch returns "-2" before
            // anything is saved.
            if (info.checkcode.ToLower() != HttpContext.Session["Identify"].ToString().ToLower())
            {
                return Content("-2");
            }

            var i = _inquiryService.SavePersonalInfo(info, UserName);
            // A service result of 100 maps to "100" and 10 maps to "-1". Any other result gives an
            // empty response body.
            if (i == 100)
            {
                msg = "100";
            }
            else if (i == 10)
            {
                msg = "-1";
            }
            return Content(msg);
        }


        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult ValidateImageHandler()
        {
            // Draws a 200×60 GIF holding four characters. Each is 48px bold serif at x = i*38 and
            // a random y from 0 to 14, because Random.Next excludes its upper bound.
            int number = 4;
            string _identify = "Identify";

            System.Drawing.Bitmap image = new System.Drawing.Bitmap(200, 60);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image);
            g.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.LightPink), 0, 0, 200, 60);
            System.Drawing.Font font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSerif, 48, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            System.Random random = new System.Random();
            // The characters are chosen with RandomNumberGenerator. System.Random only moves them
            // vertically.
            System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create();
            byte[] randomBytes = new byte[4];
            string str = "ABCDEFGHJKMNOPRSTUVWXYZ234567890";
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < number; i++)
            {
                rng.GetBytes(randomBytes);
                // The index is the random 32-bit value modulo str.Length - 1, which gives 0 to 30
                // for this 32-character string. A value of 100 gives 100 % 31 = 7, the letter H.
                int index = (int)(BitConverter.ToUInt32(randomBytes, 0) % (uint)(str.Length - 1));
                builder.Append(str.Substring(index, 1));
                // Draws the character just appended, so the image and the stored text stay in the
                // same order.
                g.DrawString(builder[builder.Length - 1].ToString(), font, new System.Drawing.SolidBrush(System.Drawing.Color.Blue), i * 38, random.Next(0, 15));
            }
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Gif);
            // Each call replaces the stored text, so only the most recently fetched image matches
            // in SavePersonalInfo.
            HttpContext.Session[_identify] = builder.ToString();//验证码不区分大小写
            return File(memoryStream.ToArray(), "image/gif");
        }             
        /// <summary>
        /// 显示登录状态
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult GetLoginStatus()
        {
            // With no signed-in user, tries to recover the member from a WeChat openid: first the
            // inherited OpenId, then Item3 of the OAuth cookie tuple.
            if (string.IsNullOrEmpty(UserName))
            {
                var _openid = OpenId;
                if (string.IsNullOrEmpty(_openid))
                {
                    var cookie = GetOAuthCookie();
                    if (cookie != null && !string.IsNullOrEmpty(cookie.Item3))
                    {
                        _openid = cookie.Item3;
                    }
                }
                var memberUserName = "";
                if (!string.IsNullOrEmpty(_openid))
                {
                    // A member found by openid with a non-empty user name is signed back in
                    // through ReSetLogin and reported with the flag set to true.
                    var memberInfo = MemberService.GetMemberInfoByOpenId(_openid);
                    if (memberInfo != null && !string.IsNullOrEmpty(memberInfo.UserName))
                    {
                        memberUserName = memberInfo.UserName;
                    }
                }
                if (!string.IsNullOrEmpty(memberUserName))
                {
                    ReSetLogin(memberUserName);
                    return new CommonJsonResult(0, memberUserName, true);
                }
                else
                {
                    // Returns code 0 whether or not anyone is signed in, so the client must read
                    // the flag and the name, not the code.
                    return new CommonJsonResult(0, "", false);
                }
            }
            else
            {
                return new CommonJsonResult(0, UserName, true);
            }
        }

        /// <summary>
        /// 登录后获取菜单信息
        /// </summary>
        /// <returns></returns>
        [NeedLogin]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult GetMenuInfo()
        {
            // This default avatar path is used unless a WeChat user supplies a head image.
            string headImgUrl = "/images/peol_03.png";
            if (wxuser != null)
            {
                headImgUrl = wxuser.headimgurl;
            }
            var collectionsAccountList = _collectionsAccountService.GetAccounts(UserName);
            var collectionsAccountListCount = collectionsAccountList == null ? 0 : collectionsAccountList.Count;

            // AllowGet lets a GET request receive this JSON, which MVC otherwise refuses.
            return Json(new
            {
                UserName,
                HeadImg = headImgUrl,
                PurchaseData = _inquiryService.GetTotalTaskFromPurchaseUser(UserName),
                SupplierData = _inquiryService.GetTotalTaskFromSupplierUser(UserName),
                CollectionsAccountCount = collectionsAccountListCount
            },
            JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// 登录后获取菜单信息
        /// </summary>
        /// <returns></returns>
        [NeedLogin]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult GetMenuInfoEn()
        {
            string headImgUrl = "/images/peol_03.png";
            if (wxuser != null)
            {
                headImgUrl = wxuser.headimgurl;
            }
            var dataSet = _inquiryService.GetQuoteByMark(UserName);
            int SupplierDataCount = 0;
            int CustomerDataCount = 0;
            // Reads the first cell of the first two tables from GetQuoteByMark. The guard checks
            // only table 0, so a second table with a row is expected whenever the first has one.
            // If table 0 holds "5" and table 1 holds "2", the counts are 5 and 2.
            if (dataSet != null && dataSet.Tables != null && dataSet.Tables.Count > 0 &&
                dataSet.Tables[0].Rows != null && dataSet.Tables[0].Rows.Count > 0)
            {
                SupplierDataCount = int.Parse(dataSet.Tables[0].Rows[0][0].ToString());
                CustomerDataCount = int.Parse(dataSet.Tables[1].Rows[0][0].ToString());
            }
            return Json(new
            {
                UserName,
                HeadImg = headImgUrl,
                SupplierDataCount,
                CustomerDataCount
            },
             JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult ApplyFreeMember()
        {
            // The second argument is 1. The response is "success" whatever the service does.
            _accountService.ApplyFreeMember(UserName, 1);
            return Content("success");
        }

        [HttpPost]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult RegisterEn(string userName, string password, string confirm, string mobile, string validateCode, int type = 0)
        {
            // Mirrors the Chinese Register action with English messages, detectionPasswordMsg_En
            // and BindWeiXinUserEn. It keeps the same type rule, code type 6, result codes and
            // order of checks.
            var _mail = userName.Trim();
            password = password.Trim();
            mobile = mobile.Trim();
            confirm = confirm.Trim();
            if (type != 0 && type != 1)
            {
                return new CommonJsonResult(-1, "Parameter error");
            }
            if (type == 0)
            {
                userName = _mail;
            }
            else if (type == 1)
            {
                userName = mobile;
            }
            var errorlist = new System.Collections.Generic.List<string>();
            if (string.IsNullOrWhiteSpace(_mail))
            {
                errorlist.Add("E-mail can not be empty");
            }
            else
            {
                if (_mail.Length > 80)
                {
                    errorlist.Add("The mailbox length cannot exceed 80");
                }
                else
                {
                    var reg = new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9.!#$%&'*+\\/=?^_`{|}~-]+@[a-zA-Z0-9](?:[a-zA-Z0-9-]{0,61}[a-zA-Z0-9])?(?:\\.[a-zA-Z0-9](?:[a-zA-Z0-9-]{0,61}[a-zA-Z0-9])?)*$");
                    if (!reg.IsMatch(_mail))
                    {
                        errorlist.Add("E-mail format is incorrect");
                    }
                }
            }

            errorlist.AddRange(detectionPasswordMsg_En(password));
            if (password != confirm)
            {
                errorlist.Add("The passwords are inconsistent twice, please re-enter");
            }

            if (string.IsNullOrWhiteSpace(mobile))
            {
                errorlist.Add("Phone number cannot be empty");
            }
            else
            {
                var reg = new System.Text.RegularExpressions.Regex("^\\d{8,20}$");
                if (!reg.IsMatch(mobile))
                {
                    errorlist.Add("please enter the correct phone number");
                }
            }

            if (errorlist.Count > 0)
            {
                return new CommonJsonResult(-2, string.Join("<br />", errorlist));
            }
            // As in Register, a taken name returns before the texted code is checked, so the code
            // stays usable.
            if (RepeaterUserName(userName))
            {
                if (type == 0)
                {
                    return new CommonJsonResult(-1, "The mailbox is already registered, please use another email to register");
                }
                if (type == 1)
                {
                    return new CommonJsonResult(-1, "The mobile number is registered, please use another mobile number to register");
                }
            }
            //验证手机号验证码
            var msgverify = CheckMobileValidateCodeUser(mobile, validateCode, 6);
            if (!string.IsNullOrEmpty(msgverify))
            {
                return new CommonJsonResult(-1, msgverify);
            }
            // Interprets the result codes the same way as Register: positive for success, -1 for a
            // bound mobile, -2 for an existing user name, and anything else as an error.
            var result = _accountService.Register(userName, FormsAuthentication.HashPasswordForStoringInConfigFile(password, "md5"), password, mobile, _mail);

            if (result > 0)
            {
                string _body = "Dear Customer" + userName + ", Congratulations on your registration on the ZenmeTro website!<br/> Your registration information is as follows:<br/>Member login name:" + userName + "<br />";

                Tools.NetMailSend(_mail, userName, "registration success", _body, "");
                SetLoginCookie(userName);
                CustomUserSession.ReLogin(userName);

                // The binding result is ignored here too, so registration success does not depend
                // on it.
                if (wxuser != null && wxuser.subscribe == 1 && !string.IsNullOrEmpty(wxuser.openid))
                {
                    _accountService.BindWeiXinUserEn(OpenId, userName);
                }
                return new CommonJsonResult(0, "registration success");
            }
            else if (result == -1)
            {
                return new CommonJsonResult(-1, "Mobile phone number has been bound.");
            }
            else if (result == -2)
            {
                return new CommonJsonResult(-1, "Username already exists, please use another username to register.");
            }
            else
                return new CommonJsonResult(-2, "Registration error");

        }

        /// <summary>
        /// 检测密码强度
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private System.Collections.Generic.List<string> detectionPasswordMsg_En(string val)
        {
            // Applies the same rules as detectionPasswordMsg. pwdcommon spells the required class
            // count ("two" or "three") for the English message.
            string pwdpolicy = System.Configuration.ConfigurationManager.AppSettings["pwdpolicy"];
            int check_count = 2;
            string pwdcommon = "two";
            if (pwdpolicy == "3")
            {
                check_count = 3;
                pwdcommon = "three";
            }

            var errorlist = new System.Collections.Generic.List<string>();

            if (String.IsNullOrEmpty(val))
            {
                errorlist.Add("Password cannot be empty");
            }
            else
            {
                System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("^.{8,20}$");
                if (!reg.IsMatch(val))
                {
                    errorlist.Add("The password length is 8 ~ 20 characters");
                }

                int check = 0;
                reg = new System.Text.RegularExpressions.Regex("[a-z]");
                if (reg.IsMatch(val))
                {
                    check++;
                }
                reg = new System.Text.RegularExpressions.Regex("[A-Z]");
                if (reg.IsMatch(val))
                {
                    check++;
                }
                reg = new System.Text.RegularExpressions.Regex("[0-9]");
                if (reg.IsMatch(val))
                {
                    check++;
                }
                reg = new System.Text.RegularExpressions.Regex("\\W");
                if (reg.IsMatch(val))
                {
                    check++;
                }
                if (check < check_count)
                {
                    // Added once when fewer classes than check_count are present. For example,
                    // "abcdefgh" under policy 2 yields this message.
                    errorlist.Add("The password should has at least " + pwdcommon + " types out of the uppercase character, lowercase character, number and special character.");
                }

                reg = new System.Text.RegularExpressions.Regex("[\\s]");
                if (reg.IsMatch(val))
                {
                    errorlist.Add("The password does not allow spaces");
                }
                // The CJK range rule from the Chinese checks applies here too, so both languages
                // reject the same passwords.
                reg = new System.Text.RegularExpressions.Regex("[\u4e00-\u9fa5]");
                if (reg.IsMatch(val))
                {
                    errorlist.Add("Chinese is not allowed for password");
                }
            }
            return errorlist;
        }

        [NeedLogin]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult SwitchWxMsgSubscribe(bool subscribe)
        {
            // Stores 1 or 0 under the OpenId and setting 1, the same key that index reads through
            // GetSubscribeMsg. The response is always code 0.
            _accountService.SubscribeMsg(OpenId, 1, subscribe ? 1 : 0);
            return new CommonJsonResult(0, "");
        }
    }
}
