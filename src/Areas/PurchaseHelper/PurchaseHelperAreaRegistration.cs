/*
 * Registers the PurchaseHelper MVC area with one route, so URLs shaped
 * PurchaseHelper/controller/action/id reach this area's controllers, defaulting to the Index
 * action, an optional id and zh-cn as language.
 */
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper
{
    public class PurchaseHelperAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "PurchaseHelper";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            context.MapRoute(
                "PurchaseHelper_default",
                "PurchaseHelper/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional , language = "zh-cn"}
            );
        }
    }
}
