/*
 * A coupon record with owner, type, platform and business-mode fields, two decimal amounts
 * (CouponAmountMoney and BottomAmountMoney) and an IsReceive flag.
 * MarketingCouponForCustomerViewModel derives from it without adding anything.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 营销卡券
    /// </summary>
    public class MarketingCouponViewModel
    {
        public long Id { get; set; }
        public string Owner { get; set; }
        public int MarketingCouponTypeID { get; set; }
        public int CouponUsePlatformID { get; set; }
        public int BusinessMode { get; set; }
        public decimal CouponAmountMoney { get; set; }
        public decimal BottomAmountMoney { get; set; }
        public bool IsReceive { get; set; }
    }
}
