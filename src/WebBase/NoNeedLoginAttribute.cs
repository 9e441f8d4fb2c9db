/*
 * Empty filter used as a marker that exempts an action from a NeedLogin on its controller.
 */
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.WebBase
{
    /// <summary>
    /// 无须登录访问
    /// </summary>
    public class NoNeedLoginAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
        }
    }
}
