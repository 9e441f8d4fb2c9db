/*
 * Sends activity pages opened in the WeChat browser through OAuth sign-in and restores the site
 * login before any action runs. ActivityBaseController overrides CreateActionInvoker so that each
 * action goes through ActivityBaseActionInvoker. For GET requests, the invoker first drives the
 * WeChat OAuth flow with redirects, then rebuilds the login from the session, the login cookie or
 * the OpenId. It sends anonymous users to the login page when the action requires login. The
 * controller keeps the OAuth tokens in a wxOAuth2 cookie and lazily rebuilds its WxOAuthApi from
 * it, and AccessToken, RefreshToken, OpenId and wxuser all read that one object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi;
using Com.ZenmeTro.M.WebStore.WebBase;

namespace Com.ZenmeTro.M.WebStore.WebBase
{
    /// <summary>
    /// 活动类提交给微信认证控制器
    /// </summary>
    public class ActivityBaseActionInvoker : ControllerActionInvoker
    {
        /// <summary>
        /// Builds the OAuth callback URL: the current absolute URL with its query rebuilt without
        /// the code parameter. For example, /act?x=1&amp;code=abc becomes /act?x=1, so the callback
        /// does not carry an already used code.
        /// </summary>
        private string TransformerOAuthUrl(System.Web.HttpRequestBase request)
        {
            string returnUrl = request.Url.AbsoluteUri;
            if (!string.IsNullOrEmpty(request.Url.Query))
                returnUrl = returnUrl.Replace(request.Url.Query, "");
            var querys = new List<string>();
            // All is used only as a loop; the lambda always returns true, so every key is visited.
            request.QueryString.AllKeys.All(o =>
            {
                if (o != "code")
                {
                    // Values come from the request indexer, which checks the query string first,
                    // and are URL-encoded again.
                    string data = o + "=" + HttpUtility.UrlEncode(request[o]);
                    querys.Add(data);
                }
                return true;
            });
            //保留querytring
            if (querys != null && querys.Count > 0)
                returnUrl = returnUrl + "?" + string.Join("&", querys);
            return returnUrl;
        }
        /// <summary>
        /// Returning true without calling the base means the action is skipped and the result this
        /// method already wrote stands.
        /// </summary>
        public override bool InvokeAction(ControllerContext controllerContext, string actionName)
        {
            //排出非该类型控制器的行为
            if (controllerContext.Controller as ActivityBaseController == null)
            {
               return base.InvokeAction(controllerContext, actionName);
            }
            //放行所有的post提交
            if (controllerContext.HttpContext.Request.HttpMethod == "POST")
            {
                // POST requests run with neither the OAuth flow nor the login check below.
                return base.InvokeAction(controllerContext, actionName);
            }
            //获取控制器
            ActivityBaseController activityController = controllerContext.Controller as ActivityBaseController;
            //如果控制器为空
            if (activityController == null)
            {
                return base.InvokeAction(controllerContext, actionName);

            }
            //判断是否是微信端
            var userAgent = controllerContext.HttpContext.Request.UserAgent;
            // WeChat's browser reports micromessenger in its user agent, and the OAuth flow only
            // starts when that marker is present.
            bool isWxEnv = userAgent != null && userAgent.ToLower().Contains("micromessenger");
            if (isWxEnv)
            {
                //微信认证检测
                if (WxApiInit(controllerContext, activityController))
                {
                    // True here means WxApiInit has already written a redirect, so the action is
                    // not run.
                    return true;
                }
            }
            //会话中没有登录信息
            if (System.Web.HttpContext.Current.Session["Envoy"] == null || string.IsNullOrEmpty(activityController.UserName))
            {
                 // Login is rebuilt when either the Envoy session entry or the controller's
                 // UserName is missing. The login cookie is tried first.
                 var loginName=  activityController.GetLoginCookie();
                 if (string.IsNullOrEmpty(loginName))
                 {
                     //微信环境下按OpenId取登录名
                     if (isWxEnv)
                     {
                         if (!string.IsNullOrEmpty(activityController.OpenId))
                         {
                             // In WeChat only, OpenId is read from the lazily created OAuth API,
                             // which comes from the wxOAuth2 cookie, and mapped to a member
                             // account.
                             var wxuser = activityController.MemberService.GetMemberInfoByOpenId(activityController.OpenId);
                             if (wxuser != null && !string.IsNullOrEmpty(wxuser.UserName))
                             {
                                 loginName = wxuser.UserName;
                             }
                         }
                     } 
                 }
                 if (!string.IsNullOrEmpty(loginName))
                 {
                     // Restores the login for this request, after which the action runs normally.
                     activityController.ReSetLogin(loginName);
                 }
                 else
                 {
                     // Users with no login are only redirected when the action requires login;
                     // otherwise the action runs anonymously.
                     if (this.IsAuthentication(controllerContext, actionName))
                     {
                         activityController.TransferToLoginUrl().ExecuteResult(controllerContext);
                         return true;
                     }
                 }
            }
            try
            {
                // Any exception from the action or its filters is replaced by the error-page
                // result carrying the exception message, and true is returned instead of
                // rethrowing.
                return base.InvokeAction(controllerContext, actionName);
            }
            catch (Exception ex)
            {
                //访问失败,跳转到错误页
                activityController.TransferToErrorUrl(ex.Message).ExecuteResult(controllerContext);
                return true;
            }
       }
        //结果为真,需要校验身份
        private bool IsAuthentication(ControllerContext controllerContext, string actionName)
        {
            // Worked cases: NeedLogin on the action gives true. Otherwise NeedLogin on the
            // controller gives true unless the action has NoNeedLogin. With neither attribute the
            // result is false.
            bool isTrue = true;
            ControllerDescriptor controllerDescriptor = GetControllerDescriptor(controllerContext);

            //获取动态行为描述器
            ActionDescriptor actionDescriptor = FindAction(controllerContext, controllerDescriptor, actionName);
            // An unknown action returns false, so no login redirect happens and the base invoker's
            // unknown-action handling applies.
            if (actionDescriptor == null)
                return false;//未知行为,交给HandleUnknownAction
            //action上是否有需要登录标签
            bool action = actionDescriptor.GetCustomAttributes(typeof(NeedLoginAttribute), false).Length > 0;
            if (!action)
            {
                //controller上是否有整体校验身份标签
                bool controller = controllerDescriptor.GetCustomAttributes(typeof(NeedLoginAttribute), false).Length > 0;
                //结果为假
                if (!controller)
                    isTrue = false;//不需要身份校验

                // NoNeedLogin is only consulted when the action lacks NeedLogin, so NeedLogin on
                // the action wins when both are present.
                bool actionIgnore = actionDescriptor.GetCustomAttributes(typeof(NoNeedLoginAttribute), false).Length > 0;
                if (actionIgnore)
                    isTrue = false;
            }
            return isTrue;
        }
        /// <summary>
        /// 微信认证流程
        /// </summary>
        /// <param name="controllerContext"></param>
        /// <param name="activityController"></param>
        /// <returns></returns>
        private bool WxApiInit(ControllerContext controllerContext, ActivityBaseController activityController)
        {
            // Returns true whenever a redirect has been written, and false when the OAuth state is
            // valid and the action may run.
            Tuple<string, string, string> tuple;
            #region   微信认证流
            //先检测code
            if (!string.IsNullOrEmpty(controllerContext.HttpContext.Request.QueryString["code"]))
            {
                // A code in the query arrives when WeChat sends the user back from authorization.
                // InitWxApi builds the API from it and, on success, writes the wxOAuth2 cookie.
                var code = controllerContext.HttpContext.Request.QueryString["code"];

                if (!activityController.InitWxApi(code))
                {
                    //重试
                    string url = TransformerOAuthUrl(controllerContext.HttpContext.Request);
                    // A rejected code starts authorization again, using a callback URL that drops
                    // the stale code.
                    activityController.OAuthIntro(url).ExecuteResult(controllerContext);
                    return true;//转向认证
                }
            }
            //检测cookie
            tuple = activityController.GetOAuthCookie();
            if (tuple == null || string.IsNullOrEmpty(tuple.Item1))
            {
                //发起认证
                string url = TransformerOAuthUrl(controllerContext.HttpContext.Request);
                activityController.OAuthIntro(url).ExecuteResult(controllerContext);
                return true;//转向认证
            }
            else
                if (!activityController.InitWxApi(tuple.Item1, tuple.Item2, tuple.Item3))
                {
                    //重试
                    string url = TransformerOAuthUrl(controllerContext.HttpContext.Request);
                    // Stored tokens that fail CheckAccessToken also restart authorization.
                    activityController.OAuthIntro(url).ExecuteResult(controllerContext);
                    return true;//转向认证
                }
                else
                    //验证成功,重新跳转该页面
                    if (!string.IsNullOrEmpty(controllerContext.HttpContext.Request.QueryString["code"]))
                    {
                        // After a successful check with a code present, the browser is sent back
                        // to the same URL without the code, so a reload or a shared link does not
                        // replay it.
                        string url = TransformerOAuthUrl(controllerContext.HttpContext.Request);
                        new RedirectResult(url).ExecuteResult(controllerContext);
                        return true;
                    }
            #endregion
            return false;
        }
    }

    [NoOverWriteAttibute]
    public class ActivityBaseController:BaseController
    {
        #region 微信认证信息

        /// <summary>
        /// Backing field for api; it stays null until the getter or an InitWxApi overload fills it.
        /// </summary>
        private WxOAuthApi _api;
        public WeiXinUserModel wxuser
        {
            get
            {
                if (api == null)
                    return null;
                return api.wxUser;
            }
        }
        private WxOAuthApi api
        {
            get
            {
                // Created from the wxOAuth2 cookie on first read. While no cookie exists it stays
                // null, and CreateWxApi is tried again on every read.
                if (_api == null)
                {
                    _api = CreateWxApi();
                }
                return _api;
            }
            set { _api = value; }
        }
        #region 信息
        public string AccessToken
        {
            get
            {
                // Returns an empty string, not null, when no API could be built; RefreshToken and
                // OpenId below do the same.
                if (api == null)
                    return "";
                return api.AccessToken;
            }
        }
        public string RefreshToken
        {
            get
            {
                if (api == null)
                    return "";
                return api.RefreshToken;
            }
        }
        public string OpenId
        {
            get
            {
                if (api == null)
                    return "";
                return api.OpenId;
            }
        }
        #endregion

        private void SetOAuthCookie(string accessToken, string refreshToken, string openId)
        {
            // Reuses the incoming cookie when there is one, so any other subkeys it holds are
            // kept. Both branches set the same three values, and each call pushes the expiry seven
            // days ahead before appending the cookie to the response.
            var cookie = this.Request.Cookies.Get("wxOAuth2");
            if (cookie == null)
            {
                //初始化新cookie
                cookie = new HttpCookie("wxOAuth2");
                //填充数据
                cookie.Values.Set("AccessToken", accessToken);
                cookie.Values.Set("RefreshToken", refreshToken);
                cookie.Values.Set("OpenId", openId);
            }
            else
            {
                cookie.Values.Set("AccessToken", accessToken);
                cookie.Values.Set("RefreshToken", refreshToken);
                cookie.Values.Set("OpenId", openId);
            }
            //设置失效期
            cookie.Expires = DateTime.Now.AddDays(7);
            //加入到回插
            this.Response.AppendCookie(cookie);
        }
        public Tuple<string, string, string> GetOAuthCookie()
        {
            return GetOAuthCookie(Request.Cookies);
        }
        /// <summary>
        /// 获取Cookie的值
        /// </summary>
        /// <param name="Cookies"></param>
        /// <returns>cookei值, code可能为这个,为空 </returns>
        public static Tuple<string, string, string> GetOAuthCookie(HttpCookieCollection Cookies)
        {
            // Returns null only when the cookie is absent. A cookie with missing subkeys yields a
            // tuple of nulls, which callers treat as missing by testing Item1.
            var cookie = Cookies.Get("wxOAuth2");
            if (cookie == null)
            {
                return null;
            }
            else
            {
                string accessToken = cookie.Values.Get("AccessToken");
                string refreshToken = cookie.Values.Get("RefreshToken");
                string openId = cookie.Values.Get("OpenId");
                // The order is access token, refresh token, OpenId, which differs from the
                // WxOAuthApi constructor order used elsewhere.
                return new Tuple<string, string, string>(accessToken, refreshToken, openId);
            }
        }
        /// <summary>
        /// 认证引导适配器
        /// </summary>
        /// <param name="url">CallBack路由动作</param>
        /// <returns></returns>
        public ActionResult OAuthIntro(string url)
        {
            // The callback is URL-encoded here before being embedded in the authorization URL, so
            // callers pass it unencoded.
            return Redirect(WxOAuthApi.GetOAuthUrl2(HttpUtility.UrlEncode(url)));
        }
        /// <summary>
        /// 创建公众号API
        /// </summary>
        /// <returns></returns>
        public WxOAuthApi CreateWxApi()
        {
            var oauthCookie = this.GetOAuthCookie();
            if (oauthCookie == null)
                return null;
            else
            {
                string accessToken = oauthCookie.Item1;
                string refreshToken = oauthCookie.Item2;
                string openId = oauthCookie.Item3;

                // Maps the tuple onto the constructor's (openId, accessToken, refreshToken) order,
                // and assigns through the api setter as well as returning the new object.
                return api = new WxOAuthApi(openId, accessToken, refreshToken);
            }
        }


        public bool InitWxApi(string code)
        {
                // Replaces any API already built for this request. The cookie is written only
                // after CheckAccessToken succeeds, using the values the new API holds.
                api = new WxOAuthApi(code);
                //验证access是否正确和更新用户的信息
                if (!api.CheckAccessToken())
                {
                    return false;
                }
                else
                {
                    SetOAuthCookie(AccessToken, RefreshToken, OpenId);
                    return true;
                }
        }
        public bool InitWxApi(string accessToken, string refreshToken, string openId)
        {
                // Same as the code overload but starting from stored tokens. CheckAccessToken
                // decides whether the cookie is renewed for another seven days.
                api = new WxOAuthApi(openId, accessToken, refreshToken);
                //验证access是否正确和更新用户的信息
                if (!api.CheckAccessToken())
                {
                    return false;
                }
                else
                {
                    SetOAuthCookie(AccessToken, RefreshToken, OpenId);
                    return true;
                }
        }
        #endregion

        /// <summary>
        /// Only delegates to the base; the request handling lives in the invoker chosen by
        /// CreateActionInvoker.
        /// </summary>
        protected override void Execute(System.Web.Routing.RequestContext requestContext)
        {
            base.Execute(requestContext);
        }
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            base.OnActionExecuting(filterContext);
        }

        #region 其它设置
        /// <summary>
        /// 使用活动类的微信认证行为执行器
        /// </summary>
        /// <returns></returns>
        protected override System.Web.Mvc.IActionInvoker CreateActionInvoker()
        {
            // Each call returns a new invoker, so no invoker state carries over between
            // controllers.
            return new ActivityBaseActionInvoker();
        }
        #endregion
    }
}
