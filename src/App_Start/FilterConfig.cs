/*
 * Adds the global MVC filters: HandleErrorAttribute for unhandled action exceptions, then
 * ResultFilter.
 */
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.App_Start
{
    public static class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
            // 压缩页面输出，控制器用 NoOverWriteAttibute 排除
            filters.Add(new ResultFilter());
        }
    }
}
