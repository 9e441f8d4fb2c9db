/*
 * Serves a signed-in member's pages and AJAX endpoints for delivery addresses, invoice billing
 * details, payee bank accounts, contact details, and binding a phone number or email to the
 * account. Each action scopes its service calls to the current UserName, and the save actions
 * overwrite the posted model's Owner with it, so the posted value never decides the owner. Binding
 * is a two-step flow. First a Send* action creates or refreshes a six-digit code stored per
 * address and type, allowing at most one code every two minutes; then a Check* action matches that
 * code within five minutes and blanks it. The *Relate actions call the Check* actions before
 * linking the address, and each action with an En/EN suffix follows the same steps as its twin but
 * returns English messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Controllers;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using Com.ZenmeTro.Service.Member;
using Com.ZenmeTro.Infrastructure.Utility;

namespace Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Controllers
{
    /// <summary>
    /// 会员操作
    /// </summary>
    public class MemberController : WechatController
    {
        /// <summary>
        /// Each service is handed in once by the constructor and only read afterwards; every call
        /// on them passes UserName or an id, so the services themselves hold no per-user state
        /// here.
        /// </summary>
        private readonly IGoodsRecipientAddressService _IGoodsRecipientAddressService;
        private readonly IInvoiceService _invoiceService;

        private readonly IPurchaseHelperContactService _purchaseHelperContactService;
        private readonly ICollectionsAccountService _collectionsAccountService;
        private readonly IPersonalInfoService _personalInfoService;
        private readonly IAccountService _accountService;

        /// <summary>
        /// All six dependencies come in through constructor parameters and there is no
        /// parameterless constructor, so MVC can only build this controller through a configured
        /// dependency resolver. Nothing is null-checked; a missing service shows up on first use.
        /// </summary>
        public MemberController(IGoodsRecipientAddressService goodsrecipientaddress,
            IInvoiceService invoiceService,
            IPurchaseHelperContactService purchaseHelperContactService,
            ICollectionsAccountService collectionsAccountService,
            IPersonalInfoService personalInfoService,
            IAccountService accountService)
        {
            _IGoodsRecipientAddressService = goodsrecipientaddress;
            _invoiceService = invoiceService;

            _purchaseHelperContactService = purchaseHelperContactService;
            _collectionsAccountService = collectionsAccountService;
            _personalInfoService = personalInfoService;
            _accountService = accountService;
        }

        #region 收货地址

        /// <summary>
        /// Lists every delivery address returned for the current user. The culture pattern on
        /// SupportGobalization admits exactly five culture codes.
        /// </summary>
        [NeedLogin]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult RecipientAddress()
        {
            var model = _IGoodsRecipientAddressService.GetAll(UserName);
            return View(model);
        }

        /// <summary>
        /// Same list as RecipientAddress, but the caller's fr value is passed to the view unchanged
        /// as fromPage.
        /// </summary>
        [NeedLogin]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult ManageRecipientAddress(string fr)
        {
            ViewBag.fromPage = fr;
            var model = _IGoodsRecipientAddressService.GetAll(UserName);
            return View(model);
        }

        /// <summary>
        /// Shows an empty address form. Edits use the same view, so this model only needs its two
        /// empty strings and the owner filled in.
        /// </summary>
        [NeedLogin]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult AddRecipientAddress(string fr)
        {
            ViewBag.fromPage = fr;
            ViewBag.Title = "新增收货地址";
            // The owner is set from UserName at construction, so the form starts already tied to
            // the signed-in user.
            var model = new GoodsRecipientAddressViewModel("", "", UserName);

            return View(model);
        }

        /// <summary>
        /// Edit reuses the AddRecipientAddress view with a record looked up by both id and
        /// UserName. Only the title text differs from adding.
        /// </summary>
        [NeedLogin]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult EditRecipientAddress(long id, string fr)
        {
            ViewBag.fromPage = fr;
            ViewBag.Title = "修改收货地址";
            var model = _IGoodsRecipientAddressService.Get(id, UserName);

            return View("AddRecipientAddress", model);
        }

        /// <summary>
        /// Both this action and DeleteRecipientAddress reply with the JSON string "1" whatever the
        /// service did, so the client cannot tell from the reply whether a row was affected.
        /// </summary>
        [HttpPost]
        public JsonResult SetDefaultAddress(long id)
        {
            _IGoodsRecipientAddressService.SetDefault(id, UserName);
            return Json("1");
        }

        [HttpPost]
        public JsonResult DeleteRecipientAddress(long id)
        {
            _IGoodsRecipientAddressService.Remove(id, UserName);
            return Json("1");
        }

        /// <summary>
        /// An Id of -1 marks a new address and any other value an existing one. For example, Id 12
        /// first loads record 12 for this user, and Change runs only when that lookup returns a
        /// record whose Id is not -1; otherwise nothing is written.
        /// </summary>
        [HttpPost]
        public JsonResult SaveRecipientAddress(GoodsRecipientAddressViewModel info)
        {
            // Owner is overwritten before either branch, so Change and Add both receive the
            // signed-in user rather than whatever the form posted.
            info.Owner = UserName;
            if (info.Id != -1)
            {
                var temp = _IGoodsRecipientAddressService.Get(info.Id, UserName);
                if (temp != null && temp.Id != -1)
                {
                    _IGoodsRecipientAddressService.Change(info);
                }
            }
            else
            {
                _IGoodsRecipientAddressService.Add(info);
            }
            // The reply carries code 0 and whatever value info.Id holds after the branch ran; the
            // final false is passed through to CommonJsonResult as is.
            return new CommonJsonResult(0, "", info.Id, false);
        }
        #endregion

        #region 发票抬头信息

        /// <summary>
        /// The isTax flag and fr are only handed to the view; the model is the invoice data the
        /// service returns for the user.
        /// </summary>
        [NeedLogin]
        public ActionResult VTAInvoice(bool isTax, string fr)
        {
            ViewBag.fromPage = fr;
            ViewBag.IsTax = isTax;
            var model = _invoiceService.Get(UserName);
            return View(model);
        }

        /// <summary>
        /// When no fr is given, fromPage becomes "manager", unlike the address and payment actions
        /// where a missing fr stays null.
        /// </summary>
        [NeedLogin]
        public ActionResult ManageVTAInvoice(string fr = "manager")
        {
            ViewBag.fromPage = fr;
            var model = _invoiceService.Get(UserName);
            return View(model);
        }

        /// <summary>
        /// billingType defaults to 0 when absent and is passed to the view as BillingType alongside
        /// an empty invoice model owned by the user.
        /// </summary>
        [NeedLogin]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult AddVTAInvoice(string fr, int billingType = 0)
        {
            ViewBag.fromPage = fr;
            ViewBag.BillingType = billingType;
            ViewBag.Title = "新增开票信息";
            var model = new InvoiceViewModel("", UserName);

            return View(model);
        }

        /// <summary>
        /// Loads the billing record by its PurchaseHelperBillingInfoID and UserName, then renders
        /// it in the AddVTAInvoice view.
        /// </summary>
        [NeedLogin]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult EditVTAInvoice(long id, string fr, int billingType = 0)
        {
            ViewBag.fromPage = fr;
            ViewBag.BillingType = billingType;
            ViewBag.Title = "修改开票信息";

            var model = _invoiceService.GetByPurchaseHelperBillingInfoID(id, UserName);
            return View("AddVTAInvoice", model);
        }

        [HttpPost]
        public JsonResult SetDefaultVTAInvoice(long id)
        {
            _invoiceService.SetDefault(id, UserName);
            return Json("1");
        }

        [HttpPost]
        public JsonResult DeleteVTAInvoice(long id)
        {
            _invoiceService.Remove(id, UserName);
            return Json("1");
        }

        /// <summary>
        /// Unlike addresses, an existing invoice is recognised by an id greater than zero. So 0 and
        /// -1 both take the Save path, and 7 is first looked up and changed only if found with an
        /// id other than -1.
        /// </summary>
        [HttpPost]
        public JsonResult SaveVTAInvoice(InvoiceViewModel info)
        {
            info.Owner = UserName;
            if (info.PurchaseHelperBillingInfoID > 0)
            {
                var temp = _invoiceService.GetByPurchaseHelperBillingInfoID(info.PurchaseHelperBillingInfoID, UserName);
                if (temp != null && temp.PurchaseHelperBillingInfoID != -1)
                {
                    _invoiceService.Change(info);
                }
            }
            else
            {
                _invoiceService.Save(info);
            }
            // The reply returns info.PurchaseHelperBillingInfoID as it stands after Change or
            // Save, with code 0 in either branch.
            return new CommonJsonResult(0, "", info.PurchaseHelperBillingInfoID, false);
        }

        #endregion

        #region 收款账户

        /// <summary>
        /// Both payment views load the full account list for the user; ManagePaymentInfo
        /// additionally passes fr through as fromPage.
        /// </summary>
        [NeedLogin]
        public ActionResult PaymentInfo()
        {
            var model = _collectionsAccountService.GetAccounts(UserName);
            return View(model);
        }

        [NeedLogin]
        public ActionResult ManagePaymentInfo(string fr)
        {
            ViewBag.fromPage = fr;
            var model = _collectionsAccountService.GetAccounts(UserName);
            return View(model);
        }

        /// <summary>
        /// The new-account model starts with three empty strings and the owner set.
        /// </summary>
        [NeedLogin]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult AddPaymentInfo(string fr)
        {
            ViewBag.fromPage = fr;
            ViewBag.Title = "新增收款账户";
            var model = new CollectionsAccountViewModel("", "", "", UserName);
            return View(model);
        }

        /// <summary>
        /// The id arrives as int here, while the address and invoice actions take long; the reply
        /// is the fixed string "1".
        /// </summary>
        [HttpPost]
        public JsonResult SetDefaultPaymentInfo(int id)
        {
            _collectionsAccountService.ChangeDefault(id, UserName);
            return Json("1");
        }

        /// <summary>
        /// Rejects a new account when an existing one for the same user matches on bank name,
        /// registration name and account number all at once. Matching is exact and case-sensitive
        /// through string.Equals, so the same number under a different bank name is saved.
        /// </summary>
        [HttpPost]
        public JsonResult SavePaymentInfo(CollectionsAccountViewModel info)
        {
            try
            {
                info.Owner = UserName;

                // A null account list counts as having no accounts, so the loop is skipped and the
                // save goes ahead.
                var models = _collectionsAccountService.GetAccounts(UserName);
                bool bExists = false;
                if (models != null)
                {
                    // The loop keeps scanning after a match; only the final flag matters.
                    foreach (var t in models)
                    {
                        if (t.BankName.Equals(info.BankName)
                            && t.RegistrationName.Equals(info.RegistrationName)
                            && t.BankAccountNo.Equals(info.BankAccountNo))
                        {
                            bExists = true;
                        }
                    }
                }

                if (!bExists)
                {
                    // Only reached when no duplicate was found; the reply then carries info.Id as
                    // left after saving.
                    _collectionsAccountService.SaveCollectionsAccount(info);
                    return new CommonJsonResult(0, "", info.Id, false);
                }

                return new CommonJsonResult(-1, "该账户已存在");
            }
            catch (Exception)
            {
                // Any exception from the lookup, the comparisons or the save is turned into one
                // generic -1 reply, so the client never sees which step failed.
                return new CommonJsonResult(-1, "发生异常");
            }
        }

        #endregion

        /// <summary>
        /// When the service has no contact record for the user, an empty model owned by UserName is
        /// shown instead, so the view never receives null.
        /// </summary>
        [NeedLogin]
        public ActionResult BaseInfo()
        {
            var model = _purchaseHelperContactService.Get(UserName);
            if (model == null)
            {
                model = new PurchaseHelperContactViewModel() { Owner = UserName };
            }
            return View(model);
        }

        /// <summary>
        /// Shares the GET action's name and is told apart by HttpPost. It returns a JSON result
        /// even though it is declared as ActionResult.
        /// </summary>
        [HttpPost]
        public ActionResult BaseInfo(PurchaseHelperContactViewModel contact)
        {
            // Owner is forced to the signed-in user before saving. A service exception becomes a
            // -1 reply; otherwise the reply is code 0 with an empty message.
            contact.Owner = UserName;
            try
            {
                _purchaseHelperContactService.Save(contact);
            }
            catch (Exception)
            {
                return new CommonJsonResult(-1, "发生异常");
            }
            return new CommonJsonResult(0, "");
        }

        #region 实名认证

        /// <summary>
        /// Loads the user's personal info and passes the user name and the type query value to the
        /// view unchanged.
        /// </summary>
        [NeedLogin]
        public ActionResult PersonalAuthentication(string type)
        {
            PersonalInfoViewModel model = _personalInfoService.GetPersonalInfo(UserName);
            ViewBag.userName = UserName;
            ViewBag.type = type;
            return View(model);
        }

        /// <summary>
        /// Identical data to PersonalAuthentication; the only difference is the view chosen by this
        /// action's name.
        /// </summary>
        [NeedLogin]
        public ActionResult PersonalAuthenticationEn(string type)
        {
            PersonalInfoViewModel model = _personalInfoService.GetPersonalInfo(UserName);
            ViewBag.userName = UserName;
            ViewBag.type = type;
            return View(model);
        }

        /// <summary>
        /// 发送手机验证码
        /// </summary>
        /// <param name="mobile"></param>
        /// <param name="type">类型</param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult SendMobileValidateCodeUser(string mobile, int type)
        {
            // The checks run from cheapest to dearest: empty input, then length, then the pattern,
            // then a database lookup. Each failure returns the same message.
            if (string.IsNullOrEmpty(mobile))
            {
                return new CommonJsonResult(-1, "请输入有效的手机号");
            }

            // With the length fixed at 11, the pattern below can only match with its last part at
            // eight digits: 1 + 1 + 1 + 8 = 11.
            if (mobile.Length != 11)
            {
                return new CommonJsonResult(-1, "请输入有效的手机号");
            }

            Regex regMobile = new Regex(@"^1[3|4|5|7|8|9][0-9]\d{4,8}$");
            if (!regMobile.IsMatch(mobile))
            {
                return new CommonJsonResult(-1, "请输入有效的手机号");
            }

            // This flow binds a new number, so a number already bound to some user is refused
            // before any code is generated or stored.
            if (_personalInfoService.IsPhoneUser(mobile))
            {
                return new CommonJsonResult(-1, "手机号已绑定，请更换手机号");
            }

            // Bounds work out to 100000 and 999999. Because NextSecureCode never returns its upper
            // bound, codes fall in 100000 to 999998 and are always six digits.
            int intCodeMin = Convert.ToInt32(Math.Pow(10, 5));
            int intCodeMax = Convert.ToInt32(Math.Pow(10, 6)) - 1;
            int intCode = NextSecureCode(intCodeMin, intCodeMax);

            // The stored record is looked up by number and type, so codes for different types of
            // request on the same number are kept apart.
            var p = _personalInfoService.GetMobileValidateCode_User(mobile, type);
            if (p != null && p.id > 0)
            {
                // At most one code per two minutes. For example, a record stored 45.4 seconds ago
                // gives 120 - 45.4 = 74.6, which Convert.ToInt32 rounds to a 75-second wait.
                if ((DateTime.Now - p.inputTime).TotalMinutes < 2)
                {
                    return new CommonJsonResult(-1, "获取验证码次数过多,请" + Convert.ToInt32(120 - (DateTime.Now - p.inputTime).TotalSeconds).ToString() + "秒后重试");
                }
                else
                {
                    // An older record is reused: its code and timestamp are replaced, which also
                    // restarts both the two-minute wait and the five-minute validity.
                    _personalInfoService.UpdateMobileValidateCodeUser(mobile, intCode.ToString(), DateTime.Now, type);
                }
            }
            else
            {
                _personalInfoService.AddMobileValidateCodeUser(mobile, intCode.ToString(), DateTime.Now, type);
            }

            // The default holds the success marker that the check below looks for, so when sending
            // is skipped the flow reports success.
            string sSmsResult = "成功";
            //测试环境不会真实发送
            if (!Request.Url.Authority.Contains("192.168.1.") && !Request.Url.Authority.Contains("localhost"))
            {
                // The code is already saved by this point, so a failed send still starts the
                // two-minute wait for the next request.
                sSmsResult = Tools.SendSMS(intCode.ToString(), mobile);
            }

            // The provider's reply is judged only by substrings: the success marker, then a
            // frequency-limit marker that yields the try-later message. Any other text counts as a
            // plain send failure.
            if (!sSmsResult.Contains("成功"))
            {
                if (sSmsResult.Contains("手机号码超频"))
                {
                    return new CommonJsonResult(-1, "获取验证码次数过多,请稍后再试");
                }
                else
                {
                    return new CommonJsonResult(-1, "验证码发送失败");
                }
            }
            else
            {
                // The five minutes promised here match the expiry test in the Check* actions.
                return new CommonJsonResult(0, "验证码已发送，5分钟内输入有效");
            }
        }

        /// <summary>
        /// Email counterpart of the mobile flow. It has the same two-minute wait and stored code,
        /// but no format check beyond length, and it does not test whether the address is already
        /// bound.
        /// </summary>
        [HttpPost]
        public JsonResult SendEmailValidateCodeUser(string Email, int type)
        {
            if (string.IsNullOrEmpty(Email))
            {
                return new CommonJsonResult(-1, "请输入有效的邮箱地址");
            }

            // Lengths from 1 to 80 pass. The lower bound can never trip after the IsNullOrEmpty
            // test above.
            if ((Email.Length > 80) || (Email.Length < 1))
            {
                return new CommonJsonResult(-1, "请输入有效的邮箱地址");
            }

            // One fixed address is refused with the same message as an invalid one.
            if (Email == "daibuchong@qq.com")
            {
                return new CommonJsonResult(-1, "请输入有效的邮箱地址");
            }

            int intCodeMin = Convert.ToInt32(Math.Pow(10, 5));
            int intCodeMax = Convert.ToInt32(Math.Pow(10, 6)) - 1;
            int intCode = NextSecureCode(intCodeMin, intCodeMax);

            // Email codes live in their own store keyed by address and type, separate from the
            // mobile codes.
            var p = _personalInfoService.GetEmailValidateCode_User(Email, type);
            if (p != null && p.id > 0)
            {
                if ((DateTime.Now - p.inputTime).TotalMinutes < 2)
                {
                    return new CommonJsonResult(-1, "获取验证码次数过多,请" + Convert.ToInt32(120 - (DateTime.Now - p.inputTime).TotalSeconds).ToString() + "秒后重试");
                }
                else
                {
                    _personalInfoService.UpdateEmailValidateCode_User(Email, intCode.ToString(), DateTime.Now, type);
                }
            }
            else
            {
                _personalInfoService.AddEmailValidateCodeUser(Email, intCode.ToString(), DateTime.Now, type);
            }

            // The Chinese HTML template is used, and its bool result alone decides the reply. The
            // code was stored before sending, as in the mobile flow.
            bool bResult = SendEmailValid(Email, intCode.ToString());
            if (!bResult)
            {
                return new CommonJsonResult(-1, "验证码发送失败");
            }
            else
            {
                return new CommonJsonResult(0, "验证码已发送至邮箱，5分钟内输入有效");
            }
        }

        /// <summary>
        /// Same steps as SendEmailValidateCodeUser, with English messages and the English email
        /// template.
        /// </summary>
        [HttpPost]
        public JsonResult SendEmailValidateCodeUserEN(string Email, int type)
        {
            if (string.IsNullOrEmpty(Email))
            {
                return new CommonJsonResult(-1, "please enter a valid email address");
            }

            if ((Email.Length > 80) || (Email.Length < 1))
            {
                return new CommonJsonResult(-1, "please enter a valid email address");
            }

            if (Email == "daibuchong@qq.com")
            {
                return new CommonJsonResult(-1, "please enter a valid email address");
            }

            int intCodeMin = Convert.ToInt32(Math.Pow(10, 5));
            int intCodeMax = Convert.ToInt32(Math.Pow(10, 6)) - 1;
            int intCode = NextSecureCode(intCodeMin, intCodeMax);

            var p = _personalInfoService.GetEmailValidateCode_User(Email, type);
            if (p != null && p.id > 0)
            {
                if ((DateTime.Now - p.inputTime).TotalMinutes < 2)
                {
                    return new CommonJsonResult(-1, "Too many times to get the verification code, please try again in " + Convert.ToInt32(120 - (DateTime.Now - p.inputTime).TotalSeconds).ToString() + " seconds");
                }
                else
                {
                    _personalInfoService.UpdateEmailValidateCode_User(Email, intCode.ToString(), DateTime.Now, type);
                }
            }
            else
            {
                _personalInfoService.AddEmailValidateCodeUser(Email, intCode.ToString(), DateTime.Now, type);
            }

            bool bResult = SendEmailValidEN(Email, intCode.ToString());
            if (!bResult)
            {
                return new CommonJsonResult(-1, "Failed to send verification code");
            }
            else
            {
                return new CommonJsonResult(0, "The verification code has been sent to the mailbox and is valid within 5 minutes");
            }
        }

        /// <summary>
        /// Unlike SendMobileValidateCodeUser, there is no already-bound check, so any well-formed
        /// number can get a code for this type.
        /// </summary>
        [HttpPost]
        public JsonResult SendMobileValidateCodeUserLogin(string mobile, int type)
        {
            if (string.IsNullOrEmpty(mobile))
            {
                return new CommonJsonResult(-1, "请输入有效的手机号");
            }

            if (mobile.Length != 11)
            {
                return new CommonJsonResult(-1, "请输入有效的手机号");
            }

            Regex regMobile = new Regex(@"^1[3|4|5|7|8|9][0-9]\d{4,8}$");
            if (!regMobile.IsMatch(mobile))
            {
                return new CommonJsonResult(-1, "请输入有效的手机号");
            }

            int intCodeMin = Convert.ToInt32(Math.Pow(10, 5));
            int intCodeMax = Convert.ToInt32(Math.Pow(10, 6)) - 1;
            int intCode = NextSecureCode(intCodeMin, intCodeMax);

            // Throttling and storage match the other send actions; only the final message ends
            // with a full stop.
            var p = _personalInfoService.GetMobileValidateCode_User(mobile, type);
            if (p != null && p.id > 0)
            {
                if ((DateTime.Now - p.inputTime).TotalMinutes < 2)
                {
                    return new CommonJsonResult(-1, "获取验证码次数过多,请" + Convert.ToInt32(120 - (DateTime.Now - p.inputTime).TotalSeconds).ToString() + "秒后重试");
                }
                else
                {
                    _personalInfoService.UpdateMobileValidateCodeUser(mobile, intCode.ToString(), DateTime.Now, type);
                }
            }
            else
            {
                _personalInfoService.AddMobileValidateCodeUser(mobile, intCode.ToString(), DateTime.Now, type);
            }

            string sSmsResult = "成功";
            //测试环境不会真实发送
            if (!Request.Url.Authority.Contains("192.168.1.") && !Request.Url.Authority.Contains("localhost"))
            {
                sSmsResult = Tools.SendSMS(intCode.ToString(), mobile);
            }

            if (!sSmsResult.Contains("成功"))
            {
                if (sSmsResult.Contains("手机号码超频"))
                {
                    return new CommonJsonResult(-1, "获取验证码次数过多,请稍后再试");
                }
                else
                {
                    return new CommonJsonResult(-1, "验证码发送失败");
                }
            }
            else
            {
                return new CommonJsonResult(0, "验证码已发送，5分钟内输入有效。");
            }
        }
        /// <summary>
        /// Returns code 1 when the name is taken and 0 when it is free, not -1. A client must
        /// therefore test for 1 rather than for a negative code.
        /// </summary>
        [HttpPost]
        public JsonResult IsRepeaterUserName(string userName)
        {
            bool bExists = _accountService.RepeaterUserName(userName);
            if (bExists)
            {
                return new CommonJsonResult(1, "用户名已存在");
            }
            else
            {
                return new CommonJsonResult(0, "用户名不存在");
            }
        }

        /// <summary>
        /// English-message twin of IsRepeaterUserName with the same 1/0 codes.
        /// </summary>
        [HttpPost]
        public JsonResult IsRepeaterUserNameEN(string userName)
        {
            bool bExists = _accountService.RepeaterUserName(userName);
            if (bExists)
            {
                return new CommonJsonResult(1, "Username already exists");
            }
            else
            {
                return new CommonJsonResult(0, "Username does not exist");
            }
        }
        /// <summary>
        /// Login by SMS. Normally the number must already be bound to a user; the one exception is
        /// a ReturnUrl query value that contains the inquiry-adding path.
        /// </summary>
        [HttpPost]
        public JsonResult SendMobileValidateCodeUserLoginEN(string mobile, int type)
        {
            if (string.IsNullOrEmpty(mobile))
            {
                return new CommonJsonResult(-1, "please input valid mobile phone number");
            }

            if (mobile.Length != 11)
            {
                return new CommonJsonResult(-1, "please input valid mobile phone number");
            }

            Regex regMobile = new Regex(@"^1[3|4|5|7|8|9][0-9]\d{4,8}$");
            if (!regMobile.IsMatch(mobile))
            {
                return new CommonJsonResult(-1, "please input valid mobile phone number");
            }
            // ReturnUrl is read from the query string and URL-decoded, then compared in lower
            // case, so the path test ignores case and percent-encoding.
            string sReturnUrl = HttpUtility.UrlDecode(Request.QueryString["ReturnUrl"]);
            // The request is refused when the number is unbound and ReturnUrl is empty, and also
            // when it is unbound and ReturnUrl lacks that path. A bound number always passes,
            // whatever the ReturnUrl.
            if (!_personalInfoService.IsPhoneUser(mobile) && (string.IsNullOrEmpty(sReturnUrl) || (!string.IsNullOrEmpty(sReturnUrl) && !sReturnUrl.ToLower().Contains("/purchasehelper/purchase/addinquiryen"))))
            {
                return new CommonJsonResult(-1, "Please log in with a password and bind your phone number to enable the SMS login function");
            }

            int intCodeMin = Convert.ToInt32(Math.Pow(10, 5));
            int intCodeMax = Convert.ToInt32(Math.Pow(10, 6)) - 1;
            int intCode = NextSecureCode(intCodeMin, intCodeMax);

            var p = _personalInfoService.GetMobileValidateCode_User(mobile, type);
            if (p != null && p.id > 0)
            {
                if ((DateTime.Now - p.inputTime).TotalMinutes < 2)
                {
                    return new CommonJsonResult(-1, "Too many times to get the verification code, please try again in " + Convert.ToInt32(120 - (DateTime.Now - p.inputTime).TotalSeconds).ToString() + " seconds");
                }
                else
                {
                    _personalInfoService.UpdateMobileValidateCodeUser(mobile, intCode.ToString(), DateTime.Now, type);
                }
            }
            else
            {
                _personalInfoService.AddMobileValidateCodeUser(mobile, intCode.ToString(), DateTime.Now, type);
            }

            string sSmsResult = "成功";
            //测试环境不会真实发送
            if (!Request.Url.Authority.Contains("192.168.1.") && !Request.Url.Authority.Contains("localhost"))
            {
                sSmsResult = Tools.SendSMS(intCode.ToString(), mobile);
            }

            if (!sSmsResult.Contains("成功"))
            {
                if (sSmsResult.Contains("手机号码超频"))
                {
                    return new CommonJsonResult(-1, "Too many times to get the verification code, please try again later");
                }
                else
                {
                    return new CommonJsonResult(-1, "Failed to send verification code");
                }
            }
            else
            {
                // The name stays empty for bound numbers. For unbound numbers, which can only
                // reach here through the ReturnUrl exception, it is whatever HavePhoneUser returns
                // for the number.
                string sPhoneUserName = "";
                if (!_personalInfoService.IsPhoneUser(mobile))
                {
                    sPhoneUserName = _accountService.HavePhoneUser(mobile);
                }
                // The message and the name are joined by the "§" character, so a client splits on
                // it. For a bound number the part after "§" is empty.
                return new CommonJsonResult(0, "The verification code has been sent and is valid within 5 minutes." + "§" + sPhoneUserName);
            }
        }
        /// <summary>
        /// English-message twin of SendMobileValidateCodeUser, including the refusal of numbers
        /// that are already bound.
        /// </summary>
        [HttpPost]
        public JsonResult SendMobileValidateCodeUserEn(string mobile, int type)
        {
            if (string.IsNullOrEmpty(mobile))
            {
                return new CommonJsonResult(-1, "please input valid mobile phone number");
            }

            if (mobile.Length != 11)
            {
                return new CommonJsonResult(-1, "please input valid mobile phone number");
            }

            Regex regMobile = new Regex(@"^1[3|4|5|7|8|9][0-9]\d{4,8}$");
            if (!regMobile.IsMatch(mobile))
            {
                return new CommonJsonResult(-1, "please input valid mobile phone number");
            }

            if (_personalInfoService.IsPhoneUser(mobile))
            {
                return new CommonJsonResult(-1, "The phone number has been verified, please change the phone number");
            }

            int intCodeMin = Convert.ToInt32(Math.Pow(10, 5));
            int intCodeMax = Convert.ToInt32(Math.Pow(10, 6)) - 1;
            int intCode = NextSecureCode(intCodeMin, intCodeMax);

            var p = _personalInfoService.GetMobileValidateCode_User(mobile, type);
            if (p != null && p.id > 0)
            {
                if ((DateTime.Now - p.inputTime).TotalMinutes < 2)
                {
                    return new CommonJsonResult(-1, "Too many times to get the verification code, please try again in " + Convert.ToInt32(120 - (DateTime.Now - p.inputTime).TotalSeconds).ToString() + " seconds");
                }
                else
                {
                    _personalInfoService.UpdateMobileValidateCodeUser(mobile, intCode.ToString(), DateTime.Now, type);
                }
            }
            else
            {
                _personalInfoService.AddMobileValidateCodeUser(mobile, intCode.ToString(), DateTime.Now, type);
            }

            string sSmsResult = "成功";
            //测试环境不会真实发送
            if (!Request.Url.Authority.Contains("192.168.1.") && !Request.Url.Authority.Contains("localhost"))
            {
                sSmsResult = Tools.SendSMS(intCode.ToString(), mobile);
            }

            if (!sSmsResult.Contains("成功"))
            {
                if (sSmsResult.Contains("手机号码超频"))
                {
                    return new CommonJsonResult(-1, "Too many times to get the verification code, please try again later");
                }
                else
                {
                    return new CommonJsonResult(-1, "Failed to send verification code");
                }
            }
            else
            {
                return new CommonJsonResult(0, "The verification code has been sent and is valid within 5 minutes");
            }
        }

        /// <summary>
        /// The lock object and the counter are static, so every request in the application shares
        /// one sequence.
        /// </summary>
        private static Object _IdentitySync = new Object();
        private static int _Identity = 100;
        /// <summary>
        /// 获取唯一id
        /// </summary>
        /// <returns></returns>
        public static int GetRuntimeId()
        {
            lock (_IdentitySync)
            {
                if (_Identity > int.MaxValue / 10)
                {
                    _Identity = 100;
                }
                return ++_Identity;
            }
        }

        /// <summary>
        /// Draws four bytes from the cryptographic generator, reads them as a uint and reduces them
        /// modulo (maxValue - minValue). For 100000 and 999999 the range is 899999, so results lie
        /// in 100000 to 999998 and maxValue itself is never returned. Equal bounds make the range
        /// 0, and the modulo then throws DivideByZeroException.
        /// </summary>
        private static int NextSecureCode(int minValue, int maxValue)
        {
            var bytes = new byte[4];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            uint range = (uint)(maxValue - minValue);
            return minValue + (int)(BitConverter.ToUInt32(bytes, 0) % range);
        }

        /// <summary>
        /// The code is compared before its age. A wrong code therefore reports failure even when it
        /// has expired, and only a matching code can report expiry.
        /// </summary>
        [HttpPost]
        public JsonResult CheckMobileValidateCodeUser(string mobile, string validateCode, int type)
        {
            // An empty number or code is refused before any lookup.
            if (string.IsNullOrEmpty(mobile) || string.IsNullOrEmpty(validateCode))
            {
                return new CommonJsonResult(-1, "请输入有效的手机号和验证码");
            }

            var p = _personalInfoService.GetMobileValidateCode_User(mobile, type);
            if (p == null || p.code != validateCode)
            {
                return new CommonJsonResult(-1, "验证失败,请重新获取验证码");
            }
            // The test is strictly greater than five minutes, so a code checked at exactly five
            // minutes is still accepted.
            if (p != null && (DateTime.Now - p.inputTime).TotalMinutes > 5)
            {
                return new CommonJsonResult(-1, "验证码已过期,请重新获取验证码");
            }
            // On success the stored code is blanked and the original timestamp is kept. The same
            // code cannot pass twice, because a non-empty input never equals an empty code, and
            // the two-minute wait still counts from the original send. The result counts as
            // success only when the service reports more than zero.
            int intResult = _personalInfoService.UpdateMobileValidateCodeUser(mobile, "", p.inputTime, type);
            if (intResult > 0)
            {
                return new CommonJsonResult(0, "验证成功");
            }
            return new CommonJsonResult(-1, "验证失败");
        }
        /// <summary>
        /// Same steps as the mobile check, applied to the email code store; a successful check
        /// likewise blanks the code and keeps its timestamp.
        /// </summary>
        [HttpPost]
        public JsonResult CheckEmailValidateCodeUser(string email, string validateCode, int type)
        {
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(validateCode))
            {
                return new CommonJsonResult(-1, "请输入有效的邮箱和验证码");
            }

            var p = _personalInfoService.GetEmailValidateCode_User(email, type);
            if (p == null || p.code != validateCode)
            {
                return new CommonJsonResult(-1, "验证失败,请重新获取验证码");
            }
            if (p != null && (DateTime.Now - p.inputTime).TotalMinutes > 5)
            {
                return new CommonJsonResult(-1, "验证码已过期,请重新获取验证码");
            }
            int intResult = _personalInfoService.UpdateEmailValidateCode_User(email, "", p.inputTime, type);
            if (intResult > 0)
            {
                return new CommonJsonResult(0, "验证成功");
            }
            return new CommonJsonResult(-1, "验证失败");
        }
        /// <summary>
        /// English-message twin of CheckEmailValidateCodeUser. EmailUserRelateEN calls it so that
        /// failures reach the client in English.
        /// </summary>
        [HttpPost]
        public JsonResult CheckEmailValidateCodeUserEN(string email, string validateCode, int type)
        {
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(validateCode))
            {
                return new CommonJsonResult(-1, "Please enter a valid email address and verification code");
            }

            var p = _personalInfoService.GetEmailValidateCode_User(email, type);
            if (p == null || p.code != validateCode)
            {
                return new CommonJsonResult(-1, "Verification failed, please obtain the verification code again");
            }
            if (p != null && (DateTime.Now - p.inputTime).TotalMinutes > 5)
            {
                return new CommonJsonResult(-1, "The verification code has expired, please obtain the verification code again");
            }
            int intResult = _personalInfoService.UpdateEmailValidateCode_User(email, "", p.inputTime, type);
            if (intResult > 0)
            {
                return new CommonJsonResult(0, "Verified successfully");
            }
            return new CommonJsonResult(-1, "verification failed");
        }
        /// <summary>
        /// English-message twin of CheckMobileValidateCodeUser, called by PhoneUserRelateEN.
        /// </summary>
        [HttpPost]
        public JsonResult CheckMobileValidateCodeUserEn(string mobile, string validateCode, int type)
        {
            if (string.IsNullOrEmpty(mobile) || string.IsNullOrEmpty(validateCode))
            {
                return new CommonJsonResult(-1, "Please enter a valid mobile phone number and verification code");
            }

            var p = _personalInfoService.GetMobileValidateCode_User(mobile, type);
            if (p == null || p.code != validateCode)
            {
                return new CommonJsonResult(-1, "Verification failed, please obtain the verification code again");
            }
            if (p != null && (DateTime.Now - p.inputTime).TotalMinutes > 5)
            {
                return new CommonJsonResult(-1, "The verification code has expired, please obtain the verification code again");
            }
            int intResult = _personalInfoService.UpdateMobileValidateCodeUser(mobile, "", p.inputTime, type);
            if (intResult > 0)
            {
                return new CommonJsonResult(0, "Verified successfully");
            }
            return new CommonJsonResult(-1, "verification failed");
        }
        /// <summary>
        /// Writes the new email for the signed-in user straight through EditPersonalEmail; no
        /// verification code is consulted. Any count above zero is reported as success.
        /// </summary>
        [HttpPost]
        public JsonResult EditEmailValidEn(string newEmail)
        {
            if (string.IsNullOrEmpty(UserName))
            {
                return new CommonJsonResult(-1, "please log in first");
            }

            if (string.IsNullOrEmpty(newEmail))
            {
                return new CommonJsonResult(-1, "Please fill in the email address");
            }

            int i = _personalInfoService.EditPersonalEmail(newEmail, UserName);
            if (i > 0)
            {
                return new CommonJsonResult(0, "Successfully modified");
            }
            return new CommonJsonResult(-1, "fail to edit");
        }
        /// <summary>
        /// Chinese-message twin of EditEmailValidEn with the same login and empty-address checks.
        /// </summary>
        [HttpPost]
        public JsonResult EditEmailValid(string newEmail)
        {
            if (string.IsNullOrEmpty(UserName))
            {
                return new CommonJsonResult(-1, "请先登录");
            }

            if (string.IsNullOrEmpty(newEmail))
            {
                return new CommonJsonResult(-1, "请填写邮箱地址");
            }

            int i = _personalInfoService.EditPersonalEmail(newEmail, UserName);
            if (i > 0)
            {
                return new CommonJsonResult(0, "修改成功");
            }
            return new CommonJsonResult(-1, "修改失败");
        }
        /// <summary>
        /// Builds the HTML body by string concatenation and places the code inside a bold tag. It
        /// then sends from a fixed sender account and returns SendEmailHelper.SendEmail's bool
        /// unchanged.
        /// </summary>
        public bool SendEmailValid(string email, string verCode)
        {

            string sBody = "<html>";
            sBody += "<head>";
            sBody += "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/>";
            sBody += "<title>无标题文档</title>";
            sBody += "</head>";
            sBody += "<body>";
            sBody += "<div style=\"border:1px solid #09C;height:500px; width:600px; margin:auto;padding:30px;\">";
            sBody += "<div style=\"font: bold 30px Arial, Helvetica, sans-serif; color:#F90; padding:10px 0;\">ZenmeTro</div>";
            sBody += "<p style=\"font:14px Arial, Helvetica, sans-serif; line-height:25px;\">尊敬的ZenmeTro用户您好：</p>";
            // The five-minute warning in this body mirrors the expiry test in the Check* email
            // actions.
            sBody += "<p style=\"font:14px Arial, Helvetica, sans-serif; line-height:25px;\">验证码为：<b style=\"font-size:16px;padding: 0 10px;\">" + verCode + "</b>（请您妥善保管您的验证码，切勿告知他人），请在页面中输入完成验证。</p>";
            sBody += "<p style=\"font:14px Arial, Helvetica, sans-serif\">安全提示：</p>";
            sBody += "<p style=\"font:14px Arial, Helvetica, sans-serif\">为保障您的帐户安全，请在 5 分钟内完成验证，否则验证码将自动失效。</p>";
            sBody += "<p style=\"font:13px Arial, Helvetica, sans-serif; line-height:25px;\">请注意，该电子邮件地址不接受回复邮件，有任何问题，请联系我们。</p>";
            sBody += "<p style=\"font:13px Arial, Helvetica, sans-serif; line-height:25px;\">电话：400-000-0000</p>";
            sBody += "</div>";
            sBody += "</body>";
            sBody += "</html>";

            // Sender account, password and display name are fixed strings passed straight to
            // SendEmailHelper.SendEmail.
            var smtpSendUser = "service@mail.example";
            var smtpSendPass = "<smtp-password>";
            var smtpSendUserDisplay = "ZenmeTro";

            return SendEmailHelper.SendEmail(smtpSendUser, smtpSendUserDisplay, smtpSendPass, email, "绑定邮箱验证码", sBody);
        }
        /// <summary>
        /// Same layout and sending path as SendEmailValid, with English text and an English subject
        /// line.
        /// </summary>
        public bool SendEmailValidEN(string email, string verCode)
        {

            string sBody = "<html>";
            sBody += "<head>";
            sBody += "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/>";
            sBody += "<title>Untitled document</title>";
            sBody += "</head>";
            sBody += "<body>";
            sBody += "<div style=\"border:1px solid #09C;height:500px; width:600px; margin:auto;padding:30px;\">";
            sBody += "<div style=\"font: bold 30px Arial, Helvetica, sans-serif; color:#F90; padding:10px 0;\">ZenmeTro</div>";
            sBody += "<p style=\"font:14px Arial, Helvetica, sans-serif; line-height:25px;\">Dear ZenmeTro user:</p>";
            sBody += "<p style=\"font:14px Arial, Helvetica, sans-serif; line-height:25px;\">The verification code is:<b style=\"font-size:16px;padding: 0 10px;\">" + verCode + "</b>(Please keep your verification code properly and do not tell others), please enter it on the page to complete the verification.</p>";
            sBody += "<p style=\"font:14px Arial, Helvetica, sans-serif\">safety warning:</p>";
            sBody += "<p style=\"font:14px Arial, Helvetica, sans-serif\">To protect your account security, please complete verification within 5 minutes, otherwise the verification code will automatically become invalid.</p>";
            sBody += "<p style=\"font:13px Arial, Helvetica, sans-serif; line-height:25px;\">Please note that this email address does not accept reply emails. If you have any questions, Please contact us.</p>";
            sBody += "<p style=\"font:13px Arial, Helvetica, sans-serif; line-height:25px;\">phone:400-000-0000</p>";
            sBody += "</div>";
            sBody += "</body>";
            sBody += "</html>";

            var smtpSendUser = "service@mail.example";
            var smtpSendPass = "<smtp-password>";
            var smtpSendUserDisplay = "ZenmeTro";

            return SendEmailHelper.SendEmail(smtpSendUser, smtpSendUserDisplay, smtpSendPass, email, "Bind email verification code", sBody);
        }

        /// <summary>
        /// A missing UserName yields code -2, which keeps "log in again" apart from the -1 used for
        /// validation and binding failures.
        /// </summary>
        [HttpPost]
        public JsonResult PhoneUserRelate(string mobile, string validateCode, int type)
        {
            if (string.IsNullOrEmpty(UserName))
            {
                return new CommonJsonResult(-2, "登录状态失效，请登录后绑定");
            }
            else
            {
                // Calls the check action as an ordinary method. The cast holds because that action
                // returns a CommonJsonResult on every path. A passing check has already blanked
                // the code, so if binding then fails the user needs a fresh code.
                var check = (CommonJsonResult)CheckMobileValidateCodeUser(mobile, validateCode, type);
                if (check.Code != 0)
                {
                    return check;
                }
                // The service result maps three ways: -1 means another user holds the number, 1
                // means bound, and anything else is a generic failure.
                int i = _personalInfoService.PhoneUserRelate(mobile, UserName);
                if (i == -1)
                {
                    return new CommonJsonResult(-1, "绑定失败，手机号已被其它用户绑定使用");
                }
                else if (i == 1)
                {
                    return new CommonJsonResult(0, "绑定成功");
                }
                else
                {
                    return new CommonJsonResult(-1, "绑定失败");
                }


            }
        }

        /// <summary>
        /// Unbinds whatever number the user has. Any positive count from the service counts as
        /// success, and no verification code is required.
        /// </summary>
        [HttpPost]
        public JsonResult PhoneUserUnBind()
        {
            if (string.IsNullOrEmpty(UserName))
            {
                return new CommonJsonResult(-2, "登录状态失效，请登录后解绑");
            }
            else
            {
                int i = _personalInfoService.PhoneUserUnBind(UserName);
                if (i > 0)
                {
                    return new CommonJsonResult(0, "解绑成功");
                }
                else
                {
                    return new CommonJsonResult(-1, "解绑失败");
                }
            }
        }
        /// <summary>
        /// Email binding follows the same order as phone binding, first the code check and then the
        /// relate call, but the service answers with a bool instead of -1/1 codes.
        /// </summary>
        [HttpPost]
        public JsonResult EmailUserRelate(string email, string validateCode, int type)
        {
            if (string.IsNullOrEmpty(UserName))
            {
                return new CommonJsonResult(-2, "登录状态失效，请登录后绑定");
            }
            else
            {
                var check = (CommonJsonResult)CheckEmailValidateCodeUser(email, validateCode, type);
                if (check.Code != 0)
                {
                    return check;
                }
                bool bRelated = _personalInfoService.EmailUserRelate(email, UserName);
                if (bRelated)
                {
                    return new CommonJsonResult(0, "绑定成功");
                }
                else
                {
                    return new CommonJsonResult(-1, "绑定失败");
                }


            }
        }

        /// <summary>
        /// Email unbinding needs only a logged-in user; the bool from the service picks the reply.
        /// </summary>
        [HttpPost]
        public JsonResult EmailUserUnBind()
        {
            if (string.IsNullOrEmpty(UserName))
            {
                return new CommonJsonResult(-2, "登录状态失效，请登录后解绑");
            }
            else
            {
                bool bUnbound = _personalInfoService.EmailUserUnBind(UserName);
                if (bUnbound)
                {
                    return new CommonJsonResult(0, "解绑成功");
                }
                else
                {
                    return new CommonJsonResult(-1, "解绑失败");
                }
            }
        }
        /// <summary>
        /// Uses the English email check so every failure message stays English. On success the
        /// wording speaks of authentication rather than binding.
        /// </summary>
        [HttpPost]
        public JsonResult EmailUserRelateEN(string email, string validateCode, int type)
        {
            if (string.IsNullOrEmpty(UserName))
            {
                return new CommonJsonResult(-2, "Login status is invalid, please log in and authenticate");
            }
            else
            {
                var check = (CommonJsonResult)CheckEmailValidateCodeUserEN(email, validateCode, type);
                if (check.Code != 0)
                {
                    return check;
                }
                bool bRelated = _personalInfoService.EmailUserRelate(email, UserName);
                if (bRelated)
                {
                    return new CommonJsonResult(0, "Authentication is successful");
                }
                else
                {
                    return new CommonJsonResult(-1, "Authentication failed");
                }


            }
        }
        /// <summary>
        /// Mirrors PhoneUserRelate with English messages, including the -1 result for a number
        /// already held by another user.
        /// </summary>
        [HttpPost]
        public JsonResult PhoneUserRelateEN(string mobile, string validateCode, int type)
        {
            if (string.IsNullOrEmpty(UserName))
            {
                return new CommonJsonResult(-2, "Login status is invalid, please log in and authenticate");
            }
            else
            {
                var check = (CommonJsonResult)CheckMobileValidateCodeUserEn(mobile, validateCode, type);
                if (check.Code != 0)
                {
                    return check;
                }
                int i = _personalInfoService.PhoneUserRelate(mobile, UserName);
                if (i == -1)
                {
                    return new CommonJsonResult(-1, "Authentication failed, mobile phone number has been authenticated by other users");
                }
                else if (i == 1)
                {
                    return new CommonJsonResult(0, "Authentication is successful");
                }
                else
                {
                    return new CommonJsonResult(-1, "Authentication failed");
                }


            }
        }
        #endregion
    }
}
