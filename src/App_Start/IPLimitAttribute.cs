/*
 * Action filter that looks up a count for the client IP through a visitor service from a factory,
 * and writes a busy message and ends the response before the action when that count is below one.
 */
using System.Web.Mvc;
using Com.ZenmeTro.Infrastructure.Utility;

namespace Com.ZenmeTro.M.WebStore.App_Start
{
    public class IPLimitAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            IVisitor visitorService = VisitorFactory.GetVisitorService();
            int visitorCount = visitorService.GetVisitorCount(new VisitorRequest(GetClientIP.WebClientIP));
            // A count of zero or less refuses the request; one or more lets it continue.
            if (visitorCount < 1)
            {
                filterContext.HttpContext.Response.Write("The system is busy, please try later.");
                filterContext.HttpContext.Response.End();
            }
            filterContext.HttpContext.Response.Cache.SetOmitVaryStar(true);
        }
    }
}
