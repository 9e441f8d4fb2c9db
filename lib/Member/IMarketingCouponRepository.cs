namespace Com.ZenmeTro.Member
{
    public interface IMarketingCouponRepository
    {
    }
}
