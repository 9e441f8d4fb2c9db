/*
 * 优惠券 is 0, so an unset field of this type reads as it.
 */
namespace Com.ZenmeTro.Service.ViewModels.Enum
{
    /// <summary>
    /// 卡券类型
    /// </summary>
    public enum MarketingCouponType
    {
        优惠券 = 0,
        礼品卡 = 1,
    }
}
