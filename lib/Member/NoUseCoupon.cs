/*
 * Pairs a brand id with a brand product package id as settable longs.
 */
namespace Com.ZenmeTro.Member
{
    /// <summary>
    /// 不可用优惠券的品牌或商品包装
    /// </summary>
    public class NoUseCoupon
    {
        public long BrandId { get; set; }
        public long BrandProductPackageId { get; set; }
    }
}
