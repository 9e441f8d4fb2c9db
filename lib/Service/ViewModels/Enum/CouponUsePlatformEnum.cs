namespace Com.ZenmeTro.Service.ViewModels.Enum
{
    /// <summary>
    /// 卡券使用平台（可组合）
    /// </summary>
    public enum CouponUsePlatformEnum
    {
        COMMON_WEB = 1,
        WXM_MALL = 2,
        PLATFORM = 4,
        // 优惠券中心（Coupon/Receive）的名称: All = 全平台, M = 手机站, Wechat = 微信
        All = PLATFORM,
        M = COMMON_WEB,
        Wechat = WXM_MALL,
    }
}
