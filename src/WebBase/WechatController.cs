/*
 * Base controller for WeChat pages that keeps WeChat OAuth tokens in a wxOAuth2 cookie and exposes
 * them through a lazily built WxOAuthApi. The InitWxApi overloads build the API from an
 * authorization code or from stored tokens, check the access token, and on success rewrite the
 * cookie for seven days. OAuthIntro redirects to the authorization URL, and actions run through
 * the WechatActionInvoker returned by CreateActionInvoker.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi;
using Com.ZenmeTro.M.WebStore.WebBase;

namespace Com.ZenmeTro.M.WebStore.WebBase
{
    /// <summary>
    /// 微信环境控制器
    /// </summary>
    [NoOverWriteAttibute]
    public class WechatController : BaseController
    {
        #region 微信认证信息

        /// <summary>
        /// Null until the api getter or an InitWxApi overload fills it.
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
                // Built from the cookie on first read. With no cookie it stays null, so every read
                // tries again and the token properties return empty strings.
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
            // Reuses the incoming cookie so that any other subkeys survive. It then overwrites the
            // three token values and moves the expiry seven days ahead before appending the cookie
            // to the response.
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
            // Null only when no cookie exists. Missing subkeys come back as null tuple items, in
            // the order access token, refresh token, OpenId.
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
            // The callback URL is encoded here, so callers pass it raw.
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

                // Reorders the tuple for the constructor, which takes OpenId first, and also
                // stores the new API through the setter.
                return api = new WxOAuthApi(openId, accessToken, refreshToken);
            }
        }
        public bool InitWxApi(string code)
        {
                // Any earlier API is replaced. When CheckAccessToken fails, the method returns
                // false with the new API still assigned and the cookie untouched.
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
                // After the check, the cookie is rewritten from the API's AccessToken,
                // RefreshToken and OpenId properties, not directly from the arguments.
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

        protected override void Execute(System.Web.Routing.RequestContext requestContext)
        {
       
            // Only delegates; the WeChat handling lives in the invoker returned by
            // CreateActionInvoker.
            base.Execute(requestContext);
        }
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            base.OnActionExecuting(filterContext);
        }

        #region 其它设置
        /// <summary>
        /// 使用微信认证行为执行器
        /// </summary>
        /// <returns></returns>
        protected override System.Web.Mvc.IActionInvoker CreateActionInvoker()
        {
            // MVC calls this to get the invoker that runs every action of derived controllers.
            return new WechatActionInvoker();

        }
        #endregion
    }
}
