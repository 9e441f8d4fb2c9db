/*
 * Before the action runs, reads the route's language value and checks it against Culture. A match
 * lets the action run. A mismatch replaces the result with the View and Master fallback view and
 * passes the language on in ViewBag. A route without a language value throws. The property getters
 * supply the defaults used when nothing is set.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Text.RegularExpressions;

namespace Com.ZenmeTro.M.WebStore.App_Start
{
    [AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public sealed class SupportGobalizationAttribute : ActionFilterAttribute
    {
        private string _culture;//语言设置 格式：zh-CN
        private string _view;//视图页面
        private string _master;//母版页

        /// <summary>
        /// 视图
        /// </summary>
        public string View
        {
            get
            {
                if (string.IsNullOrEmpty(_view))//如果没有设置视图，使用默认视图
                {
                    return "NotSupportGobalization";
                }
                return _view;
            }
            set { _view = value; }
        }
        /// <summary>
        /// 母版页
        /// </summary>
        public string Master
        {
            get
            {
                // An unset master becomes an empty string rather than null.
                return _master ?? string.Empty;
            }
            set { _master = value; }
        }
        //允许语言
        public string Culture
        {
            get
            {
                return _culture ?? "zh-cn";
            }
            set { _culture = value; }
        }

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (filterContext == null)
            {
                throw new ArgumentNullException("filterContext");
            }
            RouteValueDictionary objRouteValues = filterContext.RouteData.Values;//获取路由参数
            if (objRouteValues.ContainsKey("language"))
            {
                string value = objRouteValues["language"].ToString();//获取Action URL参数值

                //语言文化
                if (!Regex.IsMatch(value, Culture, RegexOptions.IgnoreCase))
                {
                    ViewResult objViewResult = new ViewResult { ViewName = View, MasterName = Master };
                    objViewResult.ViewBag.Language = value;
                    filterContext.Result = objViewResult;
                    // Discards anything already buffered so that only the fallback view is sent.
                    filterContext.HttpContext.Response.Clear();//清除所有已缓冲的输出
                    // The fallback page is returned with status 200, not an error code.
                    filterContext.HttpContext.Response.StatusCode = 200;
                }
                else
                {
                    base.OnActionExecuting(filterContext);
                }
            }
            else
            {
                // Any action using this attribute must be routed with a language segment.
                throw new InvalidOperationException("language");
            }
        }
    }
}
