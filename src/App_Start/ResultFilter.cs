/*
 * Wraps the response output in a CompressStyleFilter before an action result runs, unless the
 * action or its controller opts out. The action's own OverWrite or NoOverWrite attribute is
 * checked first and decides alone. If the action has neither, the controller class attributes
 * decide: OverWrite wraps, NoOverWrite alone skips, and no marker wraps by default.
 */
using Com.ZenmeTro.M.WebStore.HttpModule;
using Com.ZenmeTro.M.WebStore.WebBase;
using System;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Com.ZenmeTro.M.WebStore;

namespace Com.ZenmeTro.M.WebStore.App_Start
{
    /// <summary>
    /// 过滤器:控制过滤器过滤某些视图
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public class ResultFilter : FilterAttribute, IResultFilter
    {
        /// <summary>
        /// 过滤之后
        /// </summary>
        /// <param name="filterContext"></param>
        public void OnResultExecuted(ResultExecutedContext filterContext)
        {

        }
        /// <summary>
        /// /过滤之前
        /// </summary>
        /// <param name="filterContext"></param>
        public void OnResultExecuting(ResultExecutingContext filterContext)
        {
            Type Source = filterContext.Controller.GetType();
            object _actionName = filterContext.RouteData.Values["action"];
            // The action is matched by method name or [ActionName], ignoring case, and the first public
            // method with that name is used, so overloads share whatever attributes that first one carries.
            var Method = Source.GetMethods().FirstOrDefault(o => (o.GetCustomAttribute<ActionNameAttribute>(false)?.Name ?? o.Name).ToLower() == _actionName.ToString().ToLower());
            // Both checks pass inherit false, so only attributes declared directly on that method
            // count here.
            var HasNoOverWrite = Method.IsDefined(typeof(NoOverWriteAttibute), false);
            var HasOverWrite = Method.IsDefined(typeof(OverWriteAttibute), false);
            // OverWrite is tested before NoOverWrite, so a method carrying both still gets the
            // filter.
            if (HasOverWrite)
            {
                // The new filter takes the current Response.Filter as its inner stream, so any
                // filter already installed stays in the chain.
                filterContext.HttpContext.Response.Filter = new CompressStyleFilter(filterContext.HttpContext.Response.Filter,
               filterContext.HttpContext);
            }
            else if (HasNoOverWrite)
            {
                return;
            }
            else
            {
                // Class attributes are read with inherit true, so markers on a base controller
                // also count.
                var NoOverWriteCount = Source.GetCustomAttributes(typeof(NoOverWriteAttibute), true).Count();
                var OverWriteCount = Source.GetCustomAttributes(typeof(OverWriteAttibute), true).Count();
                // A class-level OverWrite wins even when NoOverWrite is also present.
                if (OverWriteCount > 0)//重写
                {
                    filterContext.HttpContext.Response.Filter = new CompressStyleFilter(filterContext.HttpContext.Response.Filter,
                        filterContext.HttpContext);
                }
                else if (NoOverWriteCount <= 0)
                {
                    filterContext.HttpContext.Response.Filter = new CompressStyleFilter(filterContext.HttpContext.Response.Filter,
                       filterContext.HttpContext);
                }
                else
                {

                }
            }
        }
    }
}
