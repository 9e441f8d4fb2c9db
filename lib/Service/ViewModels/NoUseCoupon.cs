namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 不可用卡券的品牌/包装
    /// </summary>
    public class NoUseCoupon
    {
        public long BrandId { get; set; }
        public long BrandProductPackageId { get; set; }
    }
}
