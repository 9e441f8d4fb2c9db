using Com.ZenmeTro.Member;
using Com.ZenmeTro.Service.Member;

namespace Com.ZenmeTro.Service.Services.Member
{
    public class MarketingCouponService : IMarketingCouponService
    {
        private readonly IMarketingCouponRepository _marketingCouponRepository;

        public MarketingCouponService(IMarketingCouponRepository marketingCouponRepository)
        {
            this._marketingCouponRepository = marketingCouponRepository;
        }
    }
}
