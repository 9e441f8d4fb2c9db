using System;

namespace Com.ZenmeTro.Service.ViewModels
{
    public class MarketingCouponViewModel
    {
        public int MarketingCouponID { get; set; }
        public string CouponName { get; set; }
        public decimal Amount { get; set; }
        public DateTime EndTime { get; set; }
    }
}
