/*
 * Empty filter used as a marker; BaseController and WechatActionInvoker look for it to require a
 * signed-in user.
 */
using System.Web;
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.WebBase
{
    /// <summary>
    /// 需要登录访问
    /// </summary>
    public class NeedLoginAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
        }

    }
}
