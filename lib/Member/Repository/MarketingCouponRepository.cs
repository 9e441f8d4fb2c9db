using Com.ZenmeTro.Member;

namespace Com.ZenmeTro.Member.Repository
{
    public class MarketingCouponRepository : IMarketingCouponRepository
    {
    }
}
