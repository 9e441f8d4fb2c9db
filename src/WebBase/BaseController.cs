/*
 * Base MVC controller that tracks the signed-in user and blocks anonymous access to actions marked
 * as needing login. The user name is read from the "Envoy" session key first and then from the
 * encrypted "mLogin" cookie. ReSetLogin writes both, and SignOutBase clears both. Before each
 * action, OnActionExecuting asks IsAuthentication whether login is required; if no user name is
 * found, it swaps the action's result for a redirect to the login page. The class also writes an
 * inline error page and detects the WeChat browser from the user agent.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Linq;
using Com.ZenmeTro.M.WebStore.Controllers;
using Microsoft.CSharp.RuntimeBinder;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.Member;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.Member.Repository;
using Com.ZenmeTro.Service.Services.Member;


namespace Com.ZenmeTro.M.WebStore.WebBase
{
    /// <summary>
    /// 
    /// </summary>
    public class BaseController : Controller
    {
        /// <summary>
        /// Set by the injecting constructor or by InitController; otherwise MemberService creates
        /// it on first read.
        /// </summary>
        private IMemberService _memberService;

        /// <summary>
        /// 会员服务
        /// </summary>
        public IMemberService MemberService
        {
            get
            {
                // Builds a repository-backed service only when nothing was injected, so the
                // parameterless constructor still works. After that, the same instance is reused
                // for the life of the controller.
                if (_memberService == null)
                {
                    var repo = new Com.ZenmeTro.Member.Repository.MemberRepository();
                    _memberService = new Com.ZenmeTro.Service.Services.Member.MemberService(repo);
                }
                return _memberService;
            }
        }
        public BaseController()
        {

        }
        public BaseController(IMemberService memberService)
        {
            _memberService = memberService;
        }

        /// <summary>
        /// 初始化控制器
        /// </summary>
        /// <param name="memberService"></param>
        public void InitController(IMemberService memberService)
        {
            _memberService = memberService;
        }

        public bool IsWeChat
        {
            // The user-agent match ignores case, and a missing user agent counts as not WeChat
            // instead of throwing.
            get { return Request.UserAgent != null && Request.UserAgent.ToLower().Contains("micromessenger"); }
        }

        /// <summary>
        /// 当前用户名
        /// </summary>
        public string UserName
        {
            get
            {
                // The session wins over the cookie, so after ReSetLogin the session value is used
                // even if the cookie has lapsed. An empty string means no user.
                if (HttpContext.Session["Envoy"] != null)
                {
                    return HttpContext.Session["Envoy"].ToString();
                }
                else
                {
                    var um = this.GetLoginCookie();
                    if (!string.IsNullOrEmpty(um))
                    {
                        return um;
                    }
                    else
                    {
                        return "";
                    }
                }
            }
        }

        #region 个人中心登录相关

        /// <summary>
        /// 未登录跳去登录页
        /// </summary>
        /// <returns></returns>
        public ActionResult TransferToLoginUrl()
        {
            string referurl = Request.Url.AbsoluteUri;
            var cid = Request["cid"];
            var bid = Request["bid"];
            // The match runs on the lowercased full URL, so one of these English-page markers
            // anywhere, even in the query string, selects the English login page. The current URL
            // goes along URL-encoded as ReturnUrl, while cid and bid are copied as they are; a
            // missing value gives an empty parameter.
            if (referurl.ToLower().Contains("indexen") || referurl.ToLower().Contains("inquiryordermanager_waitquatationen") || referurl.ToLower().Contains("inquiryordermanager_quatationen") || referurl.ToLower().Contains("addquatationen"))
                return Redirect("/UserManager/Login_en.aspx?cid=" + cid + "&bid=" + bid + "&ReturnUrl=" + HttpUtility.UrlEncode(referurl));
            else
                return Redirect("/UserManager/Login.aspx?cid=" + cid + "&bid=" + bid + "&ReturnUrl=" + HttpUtility.UrlEncode(referurl));
        }

        /// <summary>
        /// 重置登录状态
        /// </summary>
        public void ReSetLogin(string userName)
        {
            // An unknown name is rejected with an exception before any cookie or session is
            // written. The name stored in the member record, not the argument, is what gets saved.
            var userinfo = MemberService.GetMemberInfo(userName);
            if (userinfo == null)
                throw new Exception("非法请求！");
            SetLoginCookie(userinfo.UserName);
            CustomUserSession.ReLogin(userinfo.UserName);
        }

        /// <summary>
        /// 获得登录信息
        /// </summary>
        /// <returns></returns>
        public string GetLoginCookie()
        {
            return GetLoginCookie(Request.Cookies);
        }

        private static string GetLoginCookie(HttpCookieCollection Cookies)
        {
            // Returns "" when the cookie or its UserToken value is absent. Otherwise the token is
            // decrypted back into the name that SetLoginCookie encrypted.
            var c = Cookies.Get("mLogin");
            if (c == null)
            {
                return "";
            }
            string userToken = c.Values.Get("UserToken");
            if (string.IsNullOrEmpty(userToken))
                return "";
            else
            {
                return Com.ZenmeTro.M.WebStore.App_Start.Security.DecrypteString(userToken);

            }
        }
        /// <summary>
        /// 设置登录信息
        /// </summary>
        /// <param name="userName"></param>
        public void SetLoginCookie(string userName)
        {
            // Reuses the incoming cookie so its other values are sent back with the new token.
            // Each call slides the expiry to 30 minutes from now.
            var c = Request.Cookies.Get("mLogin");
            if (c == null)
            {
                c = new HttpCookie("mLogin");
            }
            var loginToken = Com.ZenmeTro.M.WebStore.App_Start.Security.EncryptString(userName);
            c.Values.Set("UserToken", loginToken);
            c.Expires = DateTime.Now.AddMinutes(30);
            Response.AppendCookie(c);
        }

        /// <summary>
        /// 清除信息
        /// </summary>
        public void ClearLoginCookie()
        {
            // With no incoming cookie there is nothing to expire. Otherwise the token is blanked
            // and the expiry is set 20 days in the past so the browser discards the cookie.
            var c = Request.Cookies.Get("mLogin");
            if (c == null)
            {
                return;
            }
            c.Values.Set("UserToken", "");
            c.Expires = DateTime.Now.AddDays(-20);
            Response.Cookies.Add(c);
        }

        /// <summary>
        /// The login cookie is cleared first; then CustomUserSession.LogOut empties the session,
        /// drops the forms ticket and expires every request cookie.
        /// </summary>
        public void SignOutBase()
        {
            ClearLoginCookie();
            CustomUserSession.LogOut();
        }
        #endregion

        /// <summary>
        /// 系统级异常，自动 Response.End
        /// </summary>
        /// <param name="ClientMsg"></param>
        /// <returns></returns>
        public EmptyResult TransferToErrorUrl(string ClientMsg)
        {
            // Writes Error500.html straight into the response with ClientMsg in place of $Html$,
            // then returns an EmptyResult so nothing more is rendered. The message is inserted
            // without encoding; WechatActionInvoker HTML-encodes exception text before passing it.
            HttpContext.Items["NoProcRender"] = true;
            var r = HttpContext.Response;
            r.ClearContent();
            r.ContentType = "text/html";
            r.StatusCode = 295;
            r.Write(System.IO.File.ReadAllText(Server.MapPath("~/Error500.html")).Replace("$Html$", ClientMsg));
            return new EmptyResult();
        }

        /// <summary>
        /// 判断控制器是否需要登录授权访问
        /// </summary>
        /// <param name="filterContext"></param>
        /// <returns></returns>
        public bool IsAuthentication(ActionExecutingContext filterContext)
        {
            // NeedLogin on the action always requires login. Otherwise login is required only when
            // the controller has NeedLogin and the action lacks NoNeedLogin. For example, a
            // [NeedLogin] controller with a [NoNeedLogin] action gives false, and no attributes at
            // all also gives false. Inherited attributes are ignored because inherit is false.
            bool r = true;
            //获取Action是否标记NeedLogin属性
            bool isHasNeedLoginOnmethod = filterContext.ActionDescriptor.GetCustomAttributes(typeof(NeedLoginAttribute), false).Length > 0;
            //如果没有需要检查的属性，则看控制器的属性
            if (!isHasNeedLoginOnmethod)
            {
                bool isHasNeedLoginOnController = filterContext.ActionDescriptor.ControllerDescriptor.GetCustomAttributes(typeof(NeedLoginAttribute), false).Length > 0;
                if (!isHasNeedLoginOnController)
                    r = false;
                else
                {
                    bool isHasNoNeedLoginOnmethod = filterContext.ActionDescriptor.GetCustomAttributes(typeof(NoNeedLoginAttribute), false).Length > 0;
                    if (isHasNoNeedLoginOnmethod)
                        r = false;
                }
            }
            return r;
        }


        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // Setting filterContext.Result stops the action from running. The early return also
            // skips ViewBag.IsWechat and the base call.
            if (IsAuthentication(filterContext))
            {
                if (string.IsNullOrEmpty(UserName))
                {
                    filterContext.Result = TransferToLoginUrl();
                    return;
                }
            }

            ViewBag.IsWechat = this.IsWeChat;
            base.OnActionExecuting(filterContext);
        }

        protected override void Execute(RequestContext requestContext)
        {


            base.Execute(requestContext);

        }
    }

    /// <summary>
    /// Marker attributes with no members of their own; they mean something only to code that looks
    /// them up.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class NoOverWriteAttibute : FilterAttribute
    {
    }
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class OverWriteAttibute : FilterAttribute
    {
    }
}
