/*
 * Declares the Activity MVC area and maps its routes when the framework calls RegisterArea during
 * area registration. Routes are tried in the order they are added, so the fixed action names for
 * the root ActivityController come before the generic area pattern, and the single-word campaign
 * URLs and Expo paths follow. Every route here defaults lang to zh-cn.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Com.ZenmeTro.M.WebStore.App_Helper;

namespace Com.ZenmeTro.M.WebStore.Areas.Activity
{
    public class ActivityAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get
            {
                return "Activity";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            // This generic pattern is registered first, but the single-segment campaign routes
            // below still match because it needs an "Activity" prefix.
            // The 2017 vote and its lucky draw live in the root ActivityController.
            context.MapRoute("Activity_Vote", "Activity/{action}", new { controller = "Activity", lang = "zh-cn" }, new { action = "Vote|LuckDraw|RunLucker" }, new[] { "Com.ZenmeTro.M.WebStore.Controllers" });
            // This route must stay below Activity_Vote, because without that earlier constraint
            // Activity/Vote would match here as controller Vote with the default action Index.
            context.MapRoute("Activity_default", "Activity/{controller}/{action}/{id}", new { action = "Index", id = UrlParameter.Optional, area = "Activity", lang = "zh-cn" });
            // FreeVip and BuyOfGiving are bare top-level URLs that both reach PopularizeService
            // and differ only in the action.
            context.MapRoute("FreeVip", "FreeVip", new { area = "Activity", controller = "PopularizeService", action = "FreeVip", id = UrlParameter.Optional, lang = "zh-cn" });
            context.MapRoute("BuyOfGiving", "BuyOfGiving", new { area = "Activity", controller = "PopularizeService", action = "BuyOfGiving", id = UrlParameter.Optional, lang = "zh-cn" });

            // Missing segments take the defaults, so /Expo uses the default year with an empty sc,
            // and /Expo/{year} also leaves sc empty.
            context.MapRoute("Expo", "Expo/{year}/{sc}",
                defaults: new { area = "Activity", controller = "Expo", action = "Index",year=2019,sc="", id = UrlParameter.Optional,  lang = "zh-cn" });
            // This route goes to action RecievePrize, spelled as written, and its year defaults
            // the same way as in Expo.
            context.MapRoute("ExpoReceive", "ExpoReceive/{year}",
                defaults: new { area = "Activity", controller = "Expo", action = "RecievePrize", year = 2019, id = UrlParameter.Optional, lang = "zh-cn" });

			context.MapRoute("HappyClear", "HappyClear",
				defaults: new { area = "Activity", controller = "HappyClear", action = "Index", id = UrlParameter.Optional, lang = "zh-cn" });
			context.MapRoute("CollectZan", "CollectZan",
				defaults: new { area = "Activity", controller = "CollectZan", action = "Index", id = UrlParameter.Optional, lang = "zh-cn" });
        }
    }
}
