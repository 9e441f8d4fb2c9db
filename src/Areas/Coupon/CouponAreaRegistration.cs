using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.Areas.Coupon
{
    public class CouponAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "Coupon";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            // Matches URLs as Coupon/{controller}/{action}/{id}, with action defaulting to Index
            // and id optional; the area default is the area name and lang defaults to "zh-cn".
            context.MapRoute(
                "Coupon_default",
                "Coupon/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional, area = "Coupon", lang = "zh-cn" }
            );
        }
    }
}
