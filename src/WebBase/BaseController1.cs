/*
 * Base controller without login handling that records whether the request comes from the WeChat
 * browser. Unhandled exceptions become a redirect to a shared error page, or a JSON error for
 * anti-forgery failures on AJAX requests. Unknown actions are rendered in place by
 * ErrorController. Data for the error and system-handle pages travels in TempData, which survives
 * the one redirect that follows. JResult maps a success flag to CommonJsonResult codes.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Com.ZenmeTro.M.WebStore.Controllers;

namespace Com.ZenmeTro.M.WebStore.WebBase
{
    /// <summary>weixin
    /// 
    /// </summary>
    public class BaseController1 : Controller
    {
        /// <summary>
        /// OnActionExecuting sets this afresh for each action; read before that, it is false.
        /// </summary>
        public bool FromWechat = false;

        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            FromWechat = filterContext.HttpContext.Request.UserAgent != null && filterContext.HttpContext.Request.UserAgent.ToLower().Contains("micromessenger");
            ViewBag.FromWechat = FromWechat;
            base.OnActionExecuting(filterContext);
        }

        /// <summary>
        /// 系统级异常，自动 Response.End
        /// </summary>
        /// <param name="ClientMsg"></param>
        /// <returns></returns>
        public EmptyResult TransferToErrorUrl(string ClientMsg)
        {
            HttpContext.Items["NoProcRender"] = true;
            var r = HttpContext.Response;
            r.ClearContent();
            r.ContentType = "text/html";
            r.StatusCode = 295;
            r.Write(System.IO.File.ReadAllText(Server.MapPath("~/Error500.html")).Replace("$Html$", ClientMsg));
            return new EmptyResult();
        }

        /// <summary>
        /// 统一异常重定向
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        public ActionResult RedirectErrorPage(Exception exception)
        {
            TempData["exceptionTempData"] = exception;
            return Redirect("~/home/error");
        }

        /// <summary>
        /// 系统级异常页面
        /// </summary>
        /// <param name="filterContext"></param>
        protected override void OnException(ExceptionContext filterContext)
        {
            // Marking the exception handled stops it from propagating, and the Result set below
            // replaces the action's output.
            base.OnException(filterContext);
            filterContext.ExceptionHandled = true;

            Type exceptionType = filterContext.Exception.GetType();

            if (filterContext.Exception != null)
            {
                //方便定位错误消息，显示此消息
                string errCode = DateTime.Now.ToString("yyyyMMddHHmmss");
                // The code is a 14-digit yyyyMMddHHmmss timestamp taken at the moment of failure
                // and shown in the message.
                string strErr = string.Format("系统出现了异常，请联系客服。<br />错误代码：{0}", errCode);
                //显示客户端IP
                string reMsg = string.Format("{0}\r\n RawUrl={1}，IP：{2} ,refer:{3} \r\n", strErr, Request.RawUrl, HttpContextExtensions.IPAddress, Request.UrlReferrer);
                // Only an anti-forgery failure on an AJAX request gets a JSON reply with Code
                // false. Non-AJAX anti-forgery failures and all other exceptions fall through to
                // the error-page redirect.
                if (exceptionType == typeof(HttpAntiForgeryException))
                {
                    //不允许跨站。单独处理 XHR AJAX 请求返回错误
                    if (Request.IsAjaxRequest())
                    {
                        filterContext.Result = new CustomJsonResult(false, "请求来源错误");
                        return;
                    }

                }
                filterContext.Result = GotoErrorPage("系统错误", strErr);
            }

        }

        protected override void HandleUnknownAction(string actionName)
        {

            // Don't just exit, render Custom 404 Page
            var routeData = new RouteData();
            // Runs ErrorController's Index on the current HTTP context, so the 404 page is
            // rendered for the missing action without a redirect.
            routeData.Values.Add("controller","Error");
            routeData.Values.Add("action", "Index");

            IController errorController = new ErrorController();
            var rc = new RequestContext(this.HttpContext, routeData);
            errorController.Execute(rc);

        }

        /// <summary>
        /// 从Request获取值设置进Cookie
        /// </summary>
        /// <param name="name"></param>
        public void RecordCookieByName(string name)
        {
            // Request's indexer looks the name up across query string, form, cookies and server
            // variables. A non-blank value is copied into a response cookie of the same name.
            string r = Request[name];
            if (!string.IsNullOrWhiteSpace(r))
                Response.Cookies.Set(name, r);
        }

        /// <summary>
        /// 跳转到GotoSystemHandle
        /// </summary>
        /// <param name="objects">参数</param>
        /// <param name="url">目标Url</param>
        /// <param name="msg">提示消息</param>
        /// <returns></returns>
        public ActionResult GotoSystemHandle(object objects, string url, string msg)
        {
            // These three values reach the system-handle page through TempData. The appended tick
            // count makes each redirect URL different.
            TempData[ConstStringCollection.STRING_NAMED_ROUTE_DATA] = objects;
            TempData[ConstStringCollection.STRING_NAMED_ROUTE_TO] = url;
            TempData[ConstStringCollection.STRING_NAMED_ROUTE_TITLE] = msg;
            return Redirect(ConstStringCollection.STRING_PAGEURL_SYSHANDLE + "?" + System.DateTime.Now.Ticks.ToString());
        }

        /// <summary>
        /// 统一错误跳转页面
        /// </summary>
        /// <param name="title"></param>
        /// <param name="errMessage"></param>
        /// <returns></returns>
        public ActionResult GotoErrorPage(string title, string errMessage)
        {
            // The error text and title travel through TempData to the fixed error-page URL.
            TempData[ConstStringCollection.STRING_NAMED_ERROR] = errMessage;
            TempData[ConstStringCollection.STRING_NAMED_TITLE] = title;
            return Redirect(ConstStringCollection.STRING_PAGEURL_ERROR);
        }

        protected ActionResult JResult(bool isSuc, string msg, object data = null)
        {
            // Success becomes code 0 and failure becomes -2.
            var c = isSuc ? 0 : -2;
            return new CommonJsonResult(c, msg, data);
        }
    }
}
