/*
 * Maps URLs for the Ajax MVC area to its controllers and supplies area and lang defaults to each
 * route. The two fixed merchant page paths and the yhsq path are added before the generic pattern,
 * so they are matched on their own terms.
 */
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.Areas.Ajax
{
    public class AjaxAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "Ajax";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            // Sends yhsq/{id} to RequestAuthorization.Index, with id optional.
            context.MapRoute("yhsq", "yhsq/{id}", new { area = "Ajax", controller = "RequestAuthorization", action = "Index", id = UrlParameter.Optional, lang = "zh-cn" });

            //商家中心-指导方针
            context.MapRoute("MerchantDirectSalesProductGuide", "Merchant/DirectSalesProductGuide.aspx", new { area = "Ajax", controller = "Merchant", action = "DirectSalesProductGuide", id = UrlParameter.Optional, lang = "zh-cn" });
            //商家中心-直销商品管理
            context.MapRoute("MerchantDirectSalesProductList", "Merchant/DirectSalesProductList.aspx", new { area = "Ajax", controller = "Merchant", action = "DirectSalesProductList", id = UrlParameter.Optional, lang = "zh-cn" });

            // Catch-all route for the area, so it is registered last; any action name is allowed
            // and Index is the default.
            context.MapRoute(
                "Ajax_default",
                "Ajax/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional, area = "Ajax", lang = "zh-cn" }
            );
        }
    }
}
