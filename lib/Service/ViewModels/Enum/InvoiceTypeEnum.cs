/*
 * Numbering starts at 1, so the default value 0 matches no member.
 */
namespace Com.ZenmeTro.Service.ViewModels.Enum
{
    /// <summary>
    /// 询单发票类型
    /// </summary>
    public enum InvoiceTypeEnum
    {
        增值税专用发票 = 1,
        增值税普通发票 = 2,
        不开发票 = 3,
        BDK = 4,
    }
}
