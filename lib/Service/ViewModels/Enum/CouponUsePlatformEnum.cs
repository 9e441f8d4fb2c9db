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
    }
}
