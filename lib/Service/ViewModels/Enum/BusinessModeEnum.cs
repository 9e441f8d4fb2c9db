/*
 * Values are distinct powers of two, so OR combines them: PLATFORM | OneBrand gives 9.
 */
namespace Com.ZenmeTro.Service.ViewModels.Enum
{
    /// <summary>
    /// 卡券适用业务模式（可组合）
    /// </summary>
    public enum BusinessModeEnum
    {
        PLATFORM = 1,
        PRODUCT_TO_PRODUCT = 2,
        PRODUCT_TO_PLATFORM = 4,
        OneBrand = 8,
        TwoBrand = 16,
        TwoSupplier = 32,
    }
}
