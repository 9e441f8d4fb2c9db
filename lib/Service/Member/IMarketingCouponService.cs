namespace Com.ZenmeTro.Service.Member
{
    public interface IMarketingCouponService
    {
    }
}
