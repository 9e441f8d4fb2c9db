/*
 * Action invoker that runs WeChat OAuth and login recovery before GET actions on a
 * WechatController; other controllers and POST requests go straight to the default invoker. In the
 * WeChat browser, WxApiInit may answer the request itself with a redirect. Otherwise a missing
 * session is restored from the login cookie or from the member bound to the OpenId. A user still
 * anonymous on a login-required action is sent to the login page. Exceptions from the action are
 * rendered through the controller's error page instead of propagating.
 */
using System.Linq;
using System.Web.Mvc;
using System.Web.Security;

namespace Com.ZenmeTro.M.WebStore.WebBase
{
    /// <summary>
    /// 
    /// </summary>
    public class WechatActionInvoker : ControllerActionInvoker
    {
        #region util
        private string TransformerOAuthUrl(System.Web.HttpRequestBase request)
        {
            // Rebuilds the current URL without the "code" parameter for use as an OAuth return
            // address; for example, /a?x=1&code=abc becomes /a?x=1. Values are read through
            // request[o] and URL-encoded again.
            var url = request.Url.AbsoluteUri;
            if (!string.IsNullOrEmpty(request.Url.Query))
                url = url.Replace(request.Url.Query, "");

            var querys = new System.Collections.Generic.List<string>();
            request.QueryString.AllKeys.All(o =>
            {

                if (o != "code")
                {
                    var item = o + "=" + System.Web.HttpUtility.UrlEncode(request[o]);
                    querys.Add(item);
                }

                return true;
            });
            // If no keys remain, the URL is returned with no query string at all.
            if (querys != null && querys.Count > 0)
                url = url + "?" + string.Join("&", querys);

            return url;
        }

        #endregion
        /// <summary>
        /// Invoke指定的Action方法
        /// </summary>
        /// <param name="controllerContext"></param>
        /// <param name="actionName"></param>
        /// <returns></returns>
        public override bool InvokeAction(ControllerContext controllerContext, string actionName)
        {
            if (controllerContext.Controller as WechatController == null)
            {
                return base.InvokeAction(controllerContext, actionName);
            }
            else
            {
                // POST requests skip OAuth and login recovery entirely.
                if (controllerContext.HttpContext.Request.HttpMethod == "POST")
                {
                    return base.InvokeAction(controllerContext, actionName);
                }
                var wechatController = controllerContext.Controller as WechatController;
                if (wechatController == null)
                {
                    return base.InvokeAction(controllerContext, actionName);
                }
                bool isWechat = controllerContext.HttpContext.Request.UserAgent != null && controllerContext.HttpContext.Request.UserAgent.ToLower().Contains("micromessenger");
                // True from WxApiInit means a redirect has already been written, so the action
                // must not run. Returning true tells MVC the request was handled.
                if (isWechat)
                {
                    if (WxApiInit(controllerContext, wechatController))
                    {
                        return true;
                    }
                }
                // Recovery runs when the session lacks "Envoy" or UserName is empty. The login
                // cookie is tried first, then, in WeChat only, the member linked to the
                // controller's OpenId.
                if (System.Web.HttpContext.Current.Session["Envoy"] == null || string.IsNullOrEmpty(wechatController.UserName))
                {
                    string userName = wechatController.GetLoginCookie();
                    if (string.IsNullOrEmpty(userName))
                    {
                        if (isWechat)
                        {
                            //如果微信打开，从OpenId中取用户名
                            if (!string.IsNullOrEmpty(wechatController.OpenId))
                            {
                                var mem = wechatController.MemberService.GetMemberInfoByOpenId(wechatController.OpenId);
                                if (mem != null && !string.IsNullOrEmpty(mem.UserName))
                                {
                                    userName = mem.UserName;
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(userName))
                    {
                        // A recovered name rewrites the cookie, the session and the forms ticket.
                        // ReSetLogin throws for an unknown name, and that exception is outside the
                        // try below.
                        wechatController.ReSetLogin(userName);
                    }
                    else
                    {
                        // With no user, only login-required actions are redirected; all others run
                        // anonymously.
                        if (IsAuthentication(controllerContext, actionName))
                        {
                            wechatController.TransferToLoginUrl().ExecuteResult(controllerContext);
                            return true;
                        }
                    }
                }
                try
                {
                    // Exceptions raised while running the action, its filters or its result are
                    // shown through TransferToErrorUrl with the message HTML-encoded.
                    return base.InvokeAction(controllerContext, actionName);
                }
                catch (System.Exception ex)
                {
                    //异常转发
                    wechatController.TransferToErrorUrl(System.Web.HttpUtility.HtmlEncode(ex.Message)).ExecuteResult(controllerContext);
                    return true;
                }
            }

        }

        /// <summary>
        /// 是否需要认证
        /// </summary>
        /// <param name="controllerContext"></param>
        /// <param name="actionName"></param>
        /// <returns></returns>
        private bool IsAuthentication(ControllerContext controllerContext, string actionName)
        {
            bool r = true;
            // Same rule as BaseController.IsAuthentication, but the descriptors are looked up here
            // because no action has been selected yet. A name that matches no action returns
            // false, leaving MVC's unknown-action handling to respond.
            var controllerDescriptor = base.GetControllerDescriptor(controllerContext);
            var actionDescriptor = base.FindAction(controllerContext, controllerDescriptor, actionName);
            if (actionDescriptor == null)
                return false;
            //获取Action是否标记NeedLogin属性
            bool isHasNeedLoginOnmethod = actionDescriptor.GetCustomAttributes(typeof(NeedLoginAttribute), false).Length > 0;
            //如果没有需要检查的属性，则看控制器的属性
            if (!isHasNeedLoginOnmethod)
            {
                bool isHasNeedLoginOnController = controllerDescriptor.GetCustomAttributes(typeof(NeedLoginAttribute), false).Length > 0;
                if (!isHasNeedLoginOnController)
                    r = false;
                else
                {
                    bool isHasNoNeedLoginOnmethod = actionDescriptor.GetCustomAttributes(typeof(NoNeedLoginAttribute), false).Length > 0;
                    if (isHasNoNeedLoginOnmethod)
                        r = false;
                }
            }
            return r;
        }



        /// <summary>
        /// 判断微信网页授权信息
        /// </summary>
        /// <param name="controllerContext"></param>
        /// <param name="wechatController"></param>
        /// <returns></returns>
        private bool WxApiInit(ControllerContext controllerContext, WechatController wechatController)
        {
            #region ========是否微信授权口===========
            // A "code" in the query is exchanged first, and a failed exchange restarts OAuth with
            // the cleaned current URL as the return address.
            if (!string.IsNullOrEmpty(controllerContext.HttpContext.Request.QueryString["code"]))
            {
                //如果是微信授权返回地址，则通过获取微信授权信息，否则判断有效性
                string code = controllerContext.HttpContext.Request.QueryString["code"];

                if (!wechatController.InitWxApi(code))
                {
                    var returnUrl = TransformerOAuthUrl(controllerContext.HttpContext.Request);
                    wechatController.OAuthIntro(returnUrl).ExecuteResult(controllerContext);
                    return true;
                }
            }
            // Without a stored OAuth cookie, or if the stored values no longer initialise the API,
            // OAuth restarts the same way.
            var oauthCookie = wechatController.GetOAuthCookie();
            if (oauthCookie == null || string.IsNullOrEmpty(oauthCookie.Item1))
            {
                var returnUrl = TransformerOAuthUrl(controllerContext.HttpContext.Request);
                wechatController.OAuthIntro(returnUrl).ExecuteResult(controllerContext);
                return true;
            }
            else
            {
                //是否有过了授权
                if (!wechatController.InitWxApi(oauthCookie.Item1, oauthCookie.Item2, oauthCookie.Item3))
                {
                    var returnUrl = TransformerOAuthUrl(controllerContext.HttpContext.Request);
                    wechatController.OAuthIntro(returnUrl).ExecuteResult(controllerContext);
                    return true;
                }
                else
                {
                    // On success with a code still in the query, the browser is redirected to the
                    // same URL without it. Only a request with no code and a valid cookie returns
                    // false and goes on to the action.
                    if (!string.IsNullOrEmpty(controllerContext.HttpContext.Request.QueryString["code"]))
                    {
                        var returnUrl = TransformerOAuthUrl(controllerContext.HttpContext.Request);
                        new RedirectResult(returnUrl).ExecuteResult(controllerContext);
                        return true;
                    }
                    return false;

                }
            }
            #endregion
        }


    }
}
